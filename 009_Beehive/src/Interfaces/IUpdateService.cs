namespace Beehive.Interfaces
{
    /// <summary>
    /// Looks for updates of the program.
    /// </summary>
    public interface IUpdateService
    {
        /// <summary>
        /// Whether the update server has a newer version.
        /// </summary>
        bool IsUpdateAvailable();
    }
}
