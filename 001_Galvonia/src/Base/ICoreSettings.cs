namespace Galvonia.Base
{
    /// <summary>
    /// Settings of the framework, registered in the container.
    /// </summary>
    public interface ICoreSettings
    {
        /// <summary>
        /// Folder whose assemblies are scanned for types to register; empty for the framework's own.
        /// </summary>
        string DefaultPath { get; }

        /// <summary>
        /// Whether views resolve their view model when they load rather than when they are created.
        /// </summary>
        bool IsLazyViewModelLoading { get; set; }
    }
}
