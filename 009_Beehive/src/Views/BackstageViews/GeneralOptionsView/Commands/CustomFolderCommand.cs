using Beehive.Controls;
using Beehive.Helpers;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using System;
using System.IO;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Commands
{
    /// <summary>
    /// Custom Folder Command
    /// </summary>
    /// <seealso cref="Galvonia.Interfaces.IRelayCanExecuteParamCommand{System.Object}" />
    /// <seealso cref="Beehive.Views.BackstageViews.GeneralOptionsView.Commands.ICustomFolderCommand" />
    public class CustomFolderCommand : IRelayCanExecuteParamCommand<Object>, ICustomFolderCommand
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public GeneralOptionsViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFolderCommand"/> class.
        /// </summary>
        public CustomFolderCommand() : base()
        {

        }

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="i_obj">The i object.</param>
        public void ExecuteCommand(object i_obj)
        {
            // The dialog starts at the current custom folder. If that folder no longer exists, it
            // starts at the all-users Documents folder instead.
            var cfd = new CommonFolderDialog(ViewModel.CustomFolder);
            if (!Directory.Exists(ViewModel.CustomFolder))
            {
                cfd.SelectedDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            }

            // Any result other than OK leaves CustomFolder unchanged.
            if (cfd.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
               ViewModel.CustomFolder = cfd.SelectedDirectory;
            }
        }

        /// <summary>
        /// Determines whether this instance [can execute command] the specified i_object.
        /// </summary>
        /// <param name="i_obj">The i_object.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute command] the specified i_object; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecuteCommand(object i_obj)
        {
            // The command is always enabled, and the chosen folder is never checked.
            return true;
        }

        /// <summary>
        /// Wires the specified i_ vm.
        /// </summary>
        /// <param name="i_Vm">The i_ vm.</param>
        public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
        {
            // https://social.msdn.microsoft.com/Forums/vstudio/en-US/75270313-b032-4c33-9f63-4f3c01b146c3/dependent-checkbox-binding-to-a-deletecommand-problem
            ViewModel = i_Vm as GeneralOptionsViewModel;
            // Wire must receive a GeneralOptionsViewModel. Otherwise ViewModel is null and
            // ExecuteCommand throws NullReferenceException.
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
