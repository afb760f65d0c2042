using System;
using System.Collections.Generic;
using Galvonia.Commands;
using Galvonia.Updater.Core;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services.Analytics;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;
using Galvonia.Updater.Views.UpdatesView.Commands;

namespace Galvonia.Updater.Views.UpdatesView
{
    /// <summary>
    /// The updates the server offers for the settings, each to download and install.
    /// </summary>
    public class UpdatesViewModel : ViewModelBase
    {
        private readonly IUpdatesService _updatesService;
        private readonly ICoreSettings _settings;

        public UpdatesViewModel(IUpdatesService i_UpdatesService,
                                ICoreSettings i_Settings,
                                IDownloadAndInstallCommand i_DownloadAndInstallCommand,
                                IInstallUpdateCommand i_InstallUpdateCommand)
        {
            _updatesService = i_UpdatesService;
            _settings = i_Settings;
            DownloadAndInstallCommand = i_DownloadAndInstallCommand.Wire(this);
            InstallUpdateCommand = i_InstallUpdateCommand.Wire(this);
        }

        #region Public Properties

        /// <summary>The updates offered.</summary>
        public List<UpdateFileViewModel> Updates
        {
            get { return Get<List<UpdateFileViewModel>>(); }
            set { Set(value); }
        }

        /// <summary>What the view tells the user: the search, that there is nothing to update, or an error.</summary>
        public string Message
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public RelayCommand<UpdateFileViewModel> DownloadAndInstallCommand { get; }

        public RelayCommand<UpdateFileViewModel> InstallUpdateCommand { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Looks for updates; then uploads the custom analytics file if the settings name one.
        /// </summary>
        public override async void Load()
        {
            Message = "Looking for updates...";
            try
            {
                Updates = await _updatesService.GetList(_settings);
                Message = Updates.Count == 0 ? "No updates are available." : null;
            }
            catch (Exception e)
            {
                Message = e.Message;
            }

            if (!_settings.CustomAnalyticsFile.IsNullOrEmpty())
                await new AnalyticTelemetryClient(string.Empty).UploadCustomAnalytics(_settings.CustomAnalyticsFile);
        }

        /// <summary>
        /// Asks the commands again whether they can run, after an update changed its status.
        /// </summary>
        public void RaiseCommandsCanExecuteChanged()
        {
            DownloadAndInstallCommand.RaiseCanExecuteChanged();
            InstallUpdateCommand.RaiseCanExecuteChanged();
        }

        #endregion Public Methods
    }
}
