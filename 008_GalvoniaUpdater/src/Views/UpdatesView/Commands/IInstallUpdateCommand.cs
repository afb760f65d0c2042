using Galvonia.Commands;
using Galvonia.Infrastructure;
using Galvonia.Updater.Models;

namespace Galvonia.Updater.Views.UpdatesView.Commands
{
    [WaiMvvmIoc(Type = WaiMvvmIocType.freshClassNotRegistered)]
    public interface IInstallUpdateCommand
    {

        UpdatesViewModel ViewModel { get; set; }

        void ExecuteCommand(UpdateFileViewModel i_obj);
        bool CanExecuteCommand(UpdateFileViewModel i_obj);

        RelayCommand<UpdateFileViewModel> Wire(Base.DynamicViewModelBase i_Vm);
    }
}
