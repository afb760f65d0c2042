namespace Honeycomb.Sdk.v1_2.Adapter.Home
{
    public interface IHomeElementImage
    {
        /// <summary>
        /// The icon, as path data.
        /// </summary>
        string HomeElementImage { get; }
    }
}
