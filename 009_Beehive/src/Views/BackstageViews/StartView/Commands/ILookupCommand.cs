/*
 * Command contract keyed by a node id string: execute and can-execute both take the id, and Wire
 * returns a RelayCommand<string> for the given view model.
 */
namespace Beehive.Views.BackstageViews.StartView.Commands {
	using System;

	using Galvonia.Base;
	using Galvonia.Commands;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface ILookupCommand {
		#region Properties

		DynamicViewModelBase ViewModel { get; set; }

		#endregion

		#region Methods

		void ExecuteCommand(string i_NodeId);

		bool CanExecuteCommand(string i_NodeId);

		RelayCommand<string> Wire(DynamicViewModelBase i_Vm);

		#endregion
	}
}
