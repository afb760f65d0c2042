/*
 * Command contract over a DetailsViewModel whose execute and can-execute receive an untyped
 * object; Wire returns a RelayCommand<object> for a given view model.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands {
	using System;

	using Galvonia.Commands;

	using Galvonia.Base;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface IExecuteItemCommand {

		DetailsViewModel ViewModel { get; set; }

		void ExecuteCommand(object i_Obj);

		bool CanExecuteCommand(object i_Obj);

		RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
	}
}
