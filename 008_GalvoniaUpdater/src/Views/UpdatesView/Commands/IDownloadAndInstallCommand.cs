using Galvonia.Commands;
using Galvonia.Infrastructure;
using Galvonia.Updater.Models;

using System;

namespace Galvonia.Updater.Views.UpdatesView.Commands
{
    [WaiMvvmIoc(Type = WaiMvvmIocType.freshClassNotRegistered)]
    public interface IDownloadAndInstallCommand
    {
        UpdatesViewModel ViewModel { get; set; }

        void ExecuteCommand(UpdateFileViewModel i_obj);

        bool CanExecuteCommand(UpdateFileViewModel i_obj);

        RelayCommand<UpdateFileViewModel> Wire(Base.DynamicViewModelBase i_Vm);
    }
}
