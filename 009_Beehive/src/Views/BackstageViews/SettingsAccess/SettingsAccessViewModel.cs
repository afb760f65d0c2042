/*
 * Exposes five access switches, stored as booleans in an XML settings provider named after
 * SettingsAccess, along with whether the user is in the admin role and whether a Playlist service
 * is present. The container constructor adds that provider only when Settings has none by that
 * name and then loads settings. Load reads each switch with a false default while isLoad is set,
 * so those reads are not written back; after that, each change from the view is written and saved
 * at once. The parameterless constructor leaves the container null, so Load needs the other
 * constructor.
 */
using System;
using System.Windows;
using CommonUtility;
using Beehive.Models;
using Galvonia.Base;
using Galvonia.UniversalSettings;
using Galvonia.UniversalSettings.Interfaces;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.SettingsAccess
{
    /// <summary>
    /// ViewModel for OptionsView
    /// </summary>
    public class SettingsAccessViewModel : DynamicStatusViewModelBase
    {
        private readonly IHoneycombContainer _container;
        /// <summary>
        /// These are keys inside the provider; renaming one means the stored value is no longer
        /// found under it.
        /// </summary>
        private const string GeneralReportsFolder = "ReportsFolder";
        private const string GeneralInfoFileFolder = "InfoFilesFolder";
        private const string GeneralSettingsScope = "SettingsScope";
        private const string GeneralBackupRestore = "BackupRestore";
        private const string PlayListTraceField = "PlayListTraceField";
        /// <summary>
        /// True only during Load, so the setters skip saving values that were just read.
        /// </summary>
        private bool isLoad = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAccessViewModel"/> class.
        /// </summary>
        public SettingsAccessViewModel()
        {
            this.IsRunAsAdministrator = this.InitializeIsRunAsAdministrator();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsAccessViewModel"/> class.
        /// </summary>
        /// <param name="i_Container"></param>
        public SettingsAccessViewModel(IHoneycombContainer i_Container)
        {
            _container = i_Container;
            this.IsRunAsAdministrator = this.InitializeIsRunAsAdministrator();
            // A failure while creating or adding the provider is logged, and Settings.Load still
            // runs afterwards.
            try
            {
                if (Settings.GetProvider(nameof(SettingsAccess)) == null)
                {
                    Settings.AddProvider(new XmlSettingsProvider()
                    {
                        Name = nameof(SettingsAccess),
                        Repository = new LocalRepository("Garrolor", "Inspect", "SettingsAccess.xml", Scope.User),
                        LoadSafety = XmlSettingsProvider.LoadSafeties.Save
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            // Runs on every construction, including when the provider was already registered.
            Settings.Load();
        }

        /// <inheritdoc />
        public override void Load()
        {
            this.isLoad = true;

            // Example: a stored true for ReportsFolder sets GeneralReportsFolderProp to true here
            // without saving, because isLoad is true.
            this.GeneralReportsFolderProp = Settings.Get<bool>(nameof(SettingsAccess), GeneralReportsFolder, false);
            this.GeneralInfoFilesFolderProp = Settings.Get<bool>(nameof(SettingsAccess), GeneralInfoFileFolder, false);
            this.GeneralSettingsScopeProp = Settings.Get<bool>(nameof(SettingsAccess), GeneralSettingsScope, false);
            this.GeneralBackupRestoreProp = Settings.Get<bool>(nameof(SettingsAccess), GeneralBackupRestore, false);
            this.PlayListTraceFieldProp = Settings.Get<bool>(nameof(SettingsAccess), PlayListTraceField, false);
            // Cleared after the reads so that later changes from the view are saved.
            this.isLoad = false;

            //// Check if the playlist adapter is connected.
            this.PlayListAddonVisiblity = Visibility.Collapsed;
            // Visible when any service's Identity is exactly Playlist; the loop does not stop at a
            // match, and with no match the value stays Collapsed.
            foreach (IAdapterService service in this._container.Services)
            {
                if (service.Identity == "Playlist")
                {
                    this.PlayListAddonVisiblity = Visibility.Visible;
                }
            }
        }

        /// <inheritdoc />
        public override void UnLoad()
        {
        }

        /// <summary>
        /// Initialize administrator privileges
        /// </summary>
        public bool InitializeIsRunAsAdministrator()
        {
            return CommonUtilities.IsUserInAdminRole;
        }

        /// <summary>
        /// Gets administrator privileges
        /// </summary>
        public bool IsRunAsAdministrator
        {
            get => this.Get<bool>();
            set => this.Set(value);
        }

        //// General Options

        /// <summary>
        /// Gets or sets the reports folder access
        /// </summary>
        public bool GeneralReportsFolderProp
        {
            get => this.Get<bool>();
            set
            {
                // Saves only when the base Set reports a change and no load is running. The value
                // is read back through the getter, and the literal provider name matches the
                // nameof(SettingsAccess) used when reading.
                if(this.Set(value) && !this.isLoad)
                {
                    Settings.Set<bool>("SettingsAccess", GeneralReportsFolder, GeneralReportsFolderProp);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the info files folder access
        /// </summary>
        public bool GeneralInfoFilesFolderProp
        {
            get => this.Get<bool>();
            set
            {
                // Same rule as the reports folder switch; every change triggers its own
                // Settings.Save call.
                if (this.Set(value) && !this.isLoad)
                {
                    Settings.Set<bool>("SettingsAccess", GeneralInfoFileFolder, GeneralInfoFilesFolderProp);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the settings scope access
        /// </summary>
        public bool GeneralSettingsScopeProp
        {
            get => this.Get<bool>();
            set
            {
                if (this.Set(value) && !this.isLoad)
                {
                    Settings.Set<bool>("SettingsAccess", GeneralSettingsScope, GeneralSettingsScopeProp);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the backup and restore access
        /// </summary>
        public bool GeneralBackupRestoreProp
        {
            get => this.Get<bool>();
            set
            {
                if (this.Set(value) && !this.isLoad)
                {
                    Settings.Set<bool>("SettingsAccess", GeneralBackupRestore, GeneralBackupRestoreProp);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the playlist trace field access
        /// </summary>
        public bool PlayListTraceFieldProp
        {
            get => this.Get<bool>();
            set
            {
                // Values are saved even when the playlist option is collapsed, because visibility
                // does not gate this setter.
                if (this.Set(value) && !this.isLoad)
                {
                    Settings.Set<bool>("SettingsAccess", PlayListTraceField, PlayListTraceFieldProp);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// Gets or sets the playlist add-on visibility
        /// </summary>
        public Visibility PlayListAddonVisiblity
        {
            get => this.Get<Visibility>();
            set => this.Set(value);
        }
    }
}
