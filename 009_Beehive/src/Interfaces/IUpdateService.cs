using WpfWebUpdaterMVVM.Model;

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

        /// <summary>
        /// The settings that the updater opens with.
        /// </summary>
        SerializableSettings GetSerializableSettings();

        /// <summary>
        /// Opens the updater.
        /// </summary>
        void OpenUpdateWindow(SerializableSettings i_SerializableSettings);
    }
}
