/*
 * Command contract that receives a proposed new name as a string in both ExecuteCommand and
 * CanExecuteCommand; Wire returns the matching string-typed RelayCommand.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands {
	using System;

	using Galvonia.Base;
	using Galvonia.Commands;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface IUpdateNodeNameCommand {
		DynamicViewModelBase ViewModel { get; set; }

		void ExecuteCommand(string i_NewName);

		bool CanExecuteCommand(string i_NewName);

		RelayCommand<string> Wire(DynamicViewModelBase i_Vm);
	}
}
