using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Interfaces
{
    /// <summary>
    /// Browses the nodes of an adapter service: the tree, the folder navigated to and the selection.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// The name the navigation manager selects the service by ("Home", "Browser").
        /// </summary>
        string Identity { get; set; }

        /// <summary>
        /// The service of the selected nodes.
        /// </summary>
        IServiceCRUDable ParentService { get; }

        /// <summary>
        /// The root nodes of the services.
        /// </summary>
        ObservableCollection<TreeNode> TreeCollection { get; }

        /// <summary>
        /// The children of the folder navigated to.
        /// </summary>
        ObservableCollection<TreeNode> ActiveCollection { get; }

        /// <summary>
        /// The children of the folder navigated to, grouped and sorted.
        /// </summary>
        ICollectionView SortedCollectionView { get; }

        /// <summary>
        /// The children of the folder navigated to, in their order.
        /// </summary>
        ICollectionView UnsortedCollectionView { get; }

        /// <summary>
        /// The folder navigated to.
        /// </summary>
        TreeNode NavigatedNode { get; }

        /// <summary>
        /// The selected node, when one is selected.
        /// </summary>
        TreeNode SelectedItem { get; set; }

        /// <summary>
        /// The selected nodes.
        /// </summary>
        ObservableCollection<TreeNode> SelectedItems { get; }

        /// <summary>
        /// Whether several nodes are selected.
        /// </summary>
        bool IsMultiSelection { get; }

        /// <summary>
        /// The details of the selection.
        /// </summary>
        Detail SelectedDetails { get; set; }

        /// <summary>
        /// Raised when the folder navigated to or its children change.
        /// </summary>
        event EventHandler ActiveCollectionChanged;

        /// <summary>
        /// Raised when the details of the selection change.
        /// </summary>
        event NavigationService.ItemChangedHandler<Detail> SelectedDetailsChanged;

        /// <summary>
        /// Raised when the selected node changes.
        /// </summary>
        event NavigationService.ItemChangedHandler<TreeNode> SelectedItemChanged;

        /// <summary>
        /// Raised when the node under the mouse changes.
        /// </summary>
        event NavigationService.MouseOverItemChangedHandler<TreeNode> MouseOverItemChanged;

        /// <summary>
        /// Raised when the selected nodes change.
        /// </summary>
        event NavigationService.ItemsChangeHandler<ObservableCollection<TreeNode>> SelectedItemsChanged;

        /// <summary>
        /// Shows the root of the service and navigates into it.
        /// </summary>
        /// <returns>False when there is no service.</returns>
        Task<bool> Initialize(IServiceCRUDable i_ActiveServiceUpdated);

        /// <summary>
        /// Shows the roots of every service of the container.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Reads the children of the node from its service, once.
        /// </summary>
        /// <returns>Whether the service answered.</returns>
        Task<bool> InitializeNode(TreeNode i_TreeNode);

        /// <summary>
        /// Reads the children of the node again.
        /// </summary>
        Task RefreshNode(TreeNode i_TreeNode);

        /// <summary>
        /// Reads again the tree node of the changed node.
        /// </summary>
        Task ReinitializeNode(INode i_Node);

        /// <summary>
        /// Navigates into the node: its children become the active collection.
        /// </summary>
        Task Navigate(TreeNode i_TargetNode);

        /// <summary>
        /// Empties the tree, the active collection and the selection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Empties the selection.
        /// </summary>
        void ClearSelected();
    }
}
