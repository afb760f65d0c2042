using Beehive.Controls;
using Beehive.Helpers;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using System;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Commands
{
    /// <summary>
    /// Select Backup Folder Command
    /// </summary>
    /// <seealso cref="Galvonia.Interfaces.IRelayCanExecuteParamCommand{System.Object}" />
    /// <seealso cref="Beehive.Views.BackstageViews.GeneralOptionsView.Commands.ISelectBackupFolderCommand" />
    public class SelectBackupFolderCommand : IRelayCanExecuteParamCommand<Object>, ISelectBackupFolderCommand
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public GeneralOptionsViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectBackupFolderCommand"/> class.
        /// </summary>
        public SelectBackupFolderCommand() : base()
        {

        }

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="i_obj">The i object.</param>
        public void ExecuteCommand(object i_obj)
        {
            // The dialog opens at the current backup folder. Unlike CustomFolderCommand, there is
            // no fallback when that folder does not exist.
            var cfd = new CommonFolderDialog(ViewModel.BackupFolder);
           
            // Only an OK result overwrites BackupFolder.
            if (cfd.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
            {
                ViewModel.BackupFolder = cfd.SelectedDirectory;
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
            // The command is always enabled.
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
            // Wire must receive a GeneralOptionsViewModel, or ViewModel is null and ExecuteCommand
            // throws.
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
