/*
 * Command for an UpdatesViewModel. Wire returns a RelayCommand over UpdateFileViewModel items,
 * backed by ExecuteCommand and CanExecuteCommand. Transient lifetime gives a new instance per
 * resolve.
 */
using Galvonia.Commands;
using Galvonia.UnityBootstrap;
using Galvonia.Updater.Models;

using System;

namespace Galvonia.Updater.Views.UpdatesView.Commands
{
    [UnityBootstrap.Unity(Type = UnityType.Interface, Lifetime = UnityLifetime.Transient)]
    public interface IDownloadAndInstallCommand
    {
        UpdatesViewModel ViewModel { get; set; }

        void ExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel);

        bool CanExecuteCommand(UpdateFileViewModel i_UpdateFileViewModel);

        RelayCommand<UpdateFileViewModel> Wire(Base.DynamicViewModelBase i_Vm);
    }
}
