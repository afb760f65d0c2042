/*
 * Command contract on the options view model: both execute and can-execute take an untyped
 * argument, and Wire produces a RelayCommand<object> from a supplied view model.
 */
namespace Beehive.Views.BackstageViews.GeneralOptionsView.Commands {
	using System;

	using Galvonia.Base;
	using Galvonia.Commands;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface ISelectBackupFolderCommand {
		GeneralOptionsViewModel ViewModel { get; set; }

		void ExecuteCommand(object i_obj);

		bool CanExecuteCommand(object i_obj);

		RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
	}
}
