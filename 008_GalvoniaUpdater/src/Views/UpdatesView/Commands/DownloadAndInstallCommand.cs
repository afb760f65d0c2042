using System;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Views.UpdatesView.Commands
{
    /// <summary>
    /// Downloads the patch of an update and installs it.
    /// </summary>
    public class DownloadAndInstallCommand : IDownloadAndInstallCommand
    {
        private readonly IUpdatesService _updatesService;

        public DownloadAndInstallCommand(IUpdatesService i_UpdatesService)
        {
            _updatesService = i_UpdatesService;
        }

        public UpdatesViewModel ViewModel { get; set; }

        /// <summary>
        /// async void to fit RelayCommand's action; nothing awaits it, so every failure has to be
        /// caught here.
        /// </summary>
        public async void ExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel)
        {
            try
            {
                // The task is taken before it is awaited so the commands are re-evaluated while it
                // runs, following any status set when it started.
                var task = _updatesService.DownloadAndInstallUpdate(i_UpdateFileViewModel);
                ViewModel.RaiseCommandsCanExecuteChanged();
                await task;
            }
            catch (Exception e)
            {
                ViewModel.Message = e.Message;
                // Back to UpdateAvailable so CanExecuteCommand lets the user try again.
                i_UpdateFileViewModel.Status = UpdateFileModel.StatusTypes.UpdateAvailable;
            }
            ViewModel.RaiseCommandsCanExecuteChanged();
        }

        public bool CanExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel)
        {
            return i_UpdateFileViewModel != null && i_UpdateFileViewModel.Status == UpdateFileModel.StatusTypes.UpdateAvailable;
        }

        public RelayCommand<UpdateFileViewModel> Wire(DynamicViewModelBase i_Vm)
        {
            // Wire must run before the command executes, as ViewModel is used without a null
            // check.
            ViewModel = (UpdatesViewModel)i_Vm;
            return new RelayCommand<UpdateFileViewModel>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
