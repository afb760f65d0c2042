namespace Beehive.Interfaces
{
    /// <summary>
    /// Shows the main window's "please wait" message.
    /// </summary>
    public interface IMainWindowPleaseWaitService
    {
        /// <summary>
        /// Whether the message shows.
        /// </summary>
        bool IsWaiting { get; set; }

        /// <summary>
        /// The text shown under the message.
        /// </summary>
        string ExtraInfoMessage { get; set; }
    }
}
