/*
 * Command contract whose argument is a TreeNode from the browser view's models, so Wire yields a
 * RelayCommand typed to TreeNode rather than to object.
 */
namespace Beehive.Views.BackstageViews.DetailsView.Commands {
	using System;

	using Beehive.Views.BackstageViews.BrowserView.Models;

	using Galvonia.Base;
	using Galvonia.Commands;
	using Galvonia.UnityBootstrap;

	[Unity(Type = UnityType.Auto)]
	public interface ISetThumbnailCommand {

		DynamicViewModelBase ViewModel { get; set; }

		void ExecuteCommand(TreeNode i_Obj);

		bool CanExecuteCommand(TreeNode i_Obj);

		RelayCommand<TreeNode> Wire(DynamicViewModelBase i_Vm);
	}
}
