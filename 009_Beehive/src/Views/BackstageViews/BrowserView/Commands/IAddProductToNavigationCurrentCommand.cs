/*
 * Command contract over a BrowserViewModel: execute and can-execute take one untyped argument, and
 * Wire returns a RelayCommand<object> for a given view model.
 */
namespace Beehive.Views.BackstageViews.BrowserView.Commands {
	using System;

	using Galvonia.Commands;

	using Galvonia.Base;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface IAddProductToNavigationCurrentCommand {
		BrowserViewModel ViewModel { get; set; }

		void ExecuteCommand(object i_Obj);

		bool CanExecuteCommand(object i_Obj);

		RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
	}
}
