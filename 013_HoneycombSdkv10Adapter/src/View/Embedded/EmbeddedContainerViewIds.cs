namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    /// <summary>
    /// The ids of the host's containers that show embedded content views.
    /// </summary>
    public static class EmbeddedContainerViewIds
    {
        public const string DetailsView = "DetailsView";
        public const string StartView = "StartView";
    }
}
