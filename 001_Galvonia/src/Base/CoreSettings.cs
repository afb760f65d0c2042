namespace Galvonia.Base
{
    /// <summary>
    /// Settings of the framework.
    /// </summary>
    public class CoreSettings : ICoreSettings
    {
        /// <inheritdoc />
        public string DefaultPath { get; set; }

        /// <inheritdoc />
        public bool IsLazyViewModelLoading { get; set; }
    }
}
