namespace Galvonia.Updater.Models
{
    /// <summary>
    /// What an update offered to the user is.
    /// </summary>
    public class UpdateFileModel
    {
        /// <summary>
        /// Where an update stands.
        /// </summary>
        public enum StatusTypes
        {
            UpdateAvailable,
            UpdateDownloading,
            UpdateInstalling,
            UpdateInstalled
        }
    }
}
