namespace Beehive.Interfaces
{
    /// <summary>
    /// Shows the main window busy.
    /// </summary>
    public interface IMainWindowBusyService
    {
        /// <summary>
        /// Whether the main window is busy.
        /// </summary>
        bool IsBusy { get; set; }
    }
}
