/*
 * Command contract taking a string argument, so Wire returns a string-typed RelayCommand;
 * ViewModel is the general DynamicViewModelBase rather than a specific view model.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
	using System;

	using Galvonia.Commands;
	using Galvonia.Base;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface ICopyIdToClipboardCommand {
		DynamicViewModelBase ViewModel { get; set; }

		void ExecuteCommand(string i_Obj);

		bool CanExecuteCommand(string i_Obj);

		RelayCommand<string> Wire(DynamicViewModelBase i_Vm);
	}
}
