using System;
using System.IO;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Updater.Models;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Views.UpdatesView.Commands
{
    /// <summary>
    /// Installs an update whose patch is already downloaded.
    /// </summary>
    public class InstallUpdateCommand : IInstallUpdateCommand
    {
        private readonly IPatchInstallService _patchInstallService;

        public InstallUpdateCommand(IPatchInstallService i_PatchInstallService)
        {
            _patchInstallService = i_PatchInstallService;
        }

        public UpdatesViewModel ViewModel { get; set; }

        /// <summary>
        /// async void for RelayCommand; nothing else sees an exception thrown here, so the catch
        /// below is the only handling.
        /// </summary>
        public async void ExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel)
        {
            try
            {
                // Re-evaluating before the await lets the buttons follow a status change made as
                // installation begins.
                var task = _patchInstallService.Install(i_UpdateFileViewModel);
                ViewModel.RaiseCommandsCanExecuteChanged();
                await task;
            }
            catch (Exception e)
            {
                ViewModel.Message = e.Message;
                // Resetting the status lets the user retry, provided the patch file is still
                // there.
                i_UpdateFileViewModel.Status = UpdateFileModel.StatusTypes.UpdateAvailable;
            }
            ViewModel.RaiseCommandsCanExecuteChanged();
        }

        public bool CanExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel)
        {
            // Unlike download-and-install, this also needs the patch already downloaded to
            // LocalUpdateFullFilename.
            return i_UpdateFileViewModel != null && i_UpdateFileViewModel.Status == UpdateFileModel.StatusTypes.UpdateAvailable && File.Exists(i_UpdateFileViewModel.LocalUpdateFullFilename);
        }

        public RelayCommand<UpdateFileViewModel> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = (UpdatesViewModel)i_Vm;
            return new RelayCommand<UpdateFileViewModel>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
