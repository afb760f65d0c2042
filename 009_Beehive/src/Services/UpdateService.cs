/*
 * Builds the web updater's settings from the entry assembly's file version and build configuration
 * plus stored settings. Those settings are used to check for an update or to launch the separate
 * updater process. A failed check reports no update, while a failed launch is shown in an error
 * box.
 */
using System;
using System.IO;
using System.Reflection;
using Beehive.Interfaces;
using Galvonia.Services.Models;
using Galvonia.Services.Services;
using Galvonia.UniversalSettings;
using WebUpdaterExtensions;
using WpfWebUpdaterMVVM.Model;
using Galvonia.Services.MessageBox;

namespace Beehive.Services
{
    public class UpdateService : IUpdateService
    {
        #region Private Methods

        /// <summary>
        /// Reads one attribute from the entry assembly and passes it to the selector. When the
        /// attribute is absent, the selector receives null.
        /// </summary>
        private string GetAssemblyAttribute<T>(Func<T, string> i_Value) where T : Attribute
        {
            T attribute = (T)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(T));

            return i_Value(attribute);
        }

        #endregion

        #region Public Meethods

        public SerializableSettings GetSerializableSettings()
        {
            var version = new Version(GetAssemblyAttribute<AssemblyFileVersionAttribute>(i_A => i_A.Version));
            var configuration = GetAssemblyAttribute<AssemblyConfigurationAttribute>(i_A => i_A.Configuration);
            string solutionFolderPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            return new SerializableSettings
            {
                Server = Settings.Get("UpdateServer", "http://www.corvale.example/WebUpdater"),
                Username = "",
                Password = "",
                CutoffDate = DateTime.Today.AddMonths(1),
                ProcessName = "Inspect",
                IsEmbeddedUi = false,
                IsTopMost = false,
                UpdateFolderName =
                    $"Inspect/{version.Major}.{version.Minor}/{configuration}",
                UpdateFolderCurrentVersion = version.ToString(),
                Skin = Settings.Get("Theme", Themes.Thin).ToString(),
                WebUpdaterHostFilename = solutionFolderPath + "\\WebUpdaterLib\\CorvaleUpdater.exe",
                BuildBitString = "x64",
                CultureLanguage = LanguageService.CurrentLanguage.Code,
            };
        }

        public bool IsUpdateAvailable()
        {
            try
            {
                // Any exception, whether from building the settings or from the check itself,
                // returns false.
                return WebUpdater.IsUpdateAvailable(GetSerializableSettings().ToCoreSettings());
            }
            catch (Exception)
            {
               return false;
            }
        }

        public void OpenUpdateWindow(SerializableSettings i_SerializableSettings)
        {
            try
            {
                // The updater runs as its own host process. A launch error is shown to the user
                // rather than thrown.
                WebUpdater.SpawnUpdaterHost(i_SerializableSettings);
            }
            catch (Exception exception)
            {
                MessageBoxService messageBoxService = new MessageBoxService();
                messageBoxService.ShowError(exception.Message);
            }
        }

        #endregion
    }
}
