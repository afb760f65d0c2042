/*
 * Copies text to the Windows clipboard through a bindable command. The command is enabled only
 * while the navigation service's selected node has a non-empty UID. Wire stores the view model and
 * returns a RelayCommand over both methods.
 */
using Beehive.Interfaces;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using WpfWebUpdaterMVVM.Utility;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    public class CopyIdToClipboardCommand : IRelayCanExecuteParamCommand<string>, ICopyIdToClipboardCommand
    {
        private readonly INavigationService _navigationService;
        public DynamicViewModelBase ViewModel { get; set; }


        public CopyIdToClipboardCommand(INavigationService i_NavigationService)
        {
            _navigationService = i_NavigationService;
        }

        public void ExecuteCommand(string i_Text)
        {
            System.Windows.Clipboard.SetDataObject(i_Text);
        }

        public bool CanExecuteCommand(string i_Text)
        {
            // The enable check reads the current selection and does not read the text argument. A
            // missing selected item or current node disables the command.
            if(_navigationService.SelectedItem?.Current == null)
                return false;

            return !_navigationService.SelectedItem.Current.UID.IsNullOrEmpty();
        }

        public RelayCommand<string> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm;
            return new RelayCommand<string>(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
