/*
 * Parameterless command contract: execute and can-execute take no argument, and Wire accepts any
 * object and returns a non-generic RelayCommand.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands {
	using System;

	using Galvonia.Base;
	using Galvonia.Commands;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface IDeleteProductCommand {
		DynamicViewModelBase ViewModel { get; set; }

		void ExecuteCommand();

		bool CanExecuteCommand();

		RelayCommand Wire(object i_Vm);
	}
}
