/*
 * Backs the About screen with values read once at construction: the entry assembly's file version
 * and build configuration, a fixed platform text, and a command that opens a website. Load fills
 * the administrator flag and the stored theme each time the view is shown. The parameterless
 * constructor leaves all of these unset, so a designer subclass can supply its own values.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Beehive.Utilities;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.MessageBox;
using Galvonia.Services.Models;
using Galvonia.UniversalSettings;
using NLog;

namespace Beehive.Views.BackstageViews.AboutView
{
    public class AboutViewModel : DynamicStatusViewModelBase
    {

        #region Fields

        private readonly MessageBoxService _messageBoxService;

        #endregion


        #region Dll imports

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr i_HWnd);

        #endregion

        #region Constructors

        public AboutViewModel(MessageBoxService i_MessageBoxService)
        {
            _messageBoxService = i_MessageBoxService;
            ZALVEBEXWebsiteCommand = new RelayCommand(OnZALVEBEXWebsiteCommand);

            Version = new Version(GetAssemblyAttribute<AssemblyFileVersionAttribute>(i_A => i_A.Version));

            Configuration = GetAssemblyAttribute<AssemblyConfigurationAttribute>(i_A => i_A.Configuration);

            // Fixed text; nothing here detects the process bitness.
            Platform = "64 Bit";

        }

        public AboutViewModel()
        {
        }

        private void OnZALVEBEXWebsiteCommand()
        {
            Process.Start("http://www.vendor.example/");
        }

        #endregion

        #region Public Properties

        public Version Version
        {
            get => Get<Version>();
            set => Set(value, "Version");
        }

        public string Platform
        {
            get => Get<string>();
            set => Set(value, "Platform");
        }

        public string Configuration
        {
            get => Get<string>();
            set => Set(value, "Configuration");
        }

        public bool IsRunAsAdministrator
        {
            get => Get<bool>();
            set => Set(value, "IsRunAsAdministrator");
        }

        #endregion



        #region Public Methods and Operators

        /// <summary>
        /// Reads attribute T from the entry assembly and passes it to the selector; when the
        /// attribute is absent the selector receives null, so the selectors used here need both
        /// attributes to be present.
        /// </summary>
        public string GetAssemblyAttribute<T>(Func<T, string> value)
            where T : Attribute
        {
            var attribute = (T)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(T));
            return value(attribute);
        }

        public override void Load()
        {
            Theme = Settings.Get("Theme", default(Themes));
            IsRunAsAdministrator = Utilities.Utilities.IsRunAsAdmin();
        }

        public override void UnLoad()
        {
        }
        #endregion

        #region Properties

        public RelayCommand ZALVEBEXWebsiteCommand { get; set; }

        private Themes Theme { get; set; }
        #endregion
    }
}
