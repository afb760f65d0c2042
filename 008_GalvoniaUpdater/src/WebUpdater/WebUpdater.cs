using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Galvonia.Infrastructure.Logger;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services;
using WpfWebUpdaterMVVM.Model;

namespace WebUpdaterExtensions
{
    /// <summary>
    /// What a program calls of the updater: whether an update is available, and the updater host that shows and installs it.
    /// </summary>
    public static class WebUpdater
    {
        /// <summary>
        /// Whether the update server offers a newer build for one of the update folders of the settings.
        /// </summary>
        public static bool IsUpdateAvailable(ICoreSettings i_Settings)
        {
            var logger = new DummyLogger();
            var httpService = new HttpService();
            var updateService = new UpdateService(logger,
                                                  httpService,
                                                  new DownloadInfoService(httpService),
                                                  new PatchDownloadService(httpService),
                                                  new PatchInstallService(logger, new ProcessService(), i_Settings));

            return Task.Run(() => updateService.IsUpdatesAvailable(i_Settings)).Result;
        }

        /// <summary>
        /// Starts the updater host named by the settings; it is handed the settings in a file.
        /// </summary>
        public static void SpawnUpdaterHost(SerializableSettings i_Settings)
        {
            var filename = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(i_Settings.WebUpdaterHostFilename) + ".settings.xml");
            using (var writer = new StreamWriter(filename))
                new XmlSerializer(typeof(SerializableSettings)).Serialize(writer, i_Settings);

            Process.Start(i_Settings.WebUpdaterHostFilename, $"\"{filename}\"");
        }
    }
}
