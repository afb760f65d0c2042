/*
 * Checks that AddCadCommand, run on a part whose details were never loaded, finishes without
 * writing a file. The part is a folder read back through the adapter service. It reaches the
 * command through SelectedNode, an INavigationService that holds just the selected tree node.
 * SelectedNode derives the navigated node and parent service from that node, ignores event
 * subscriptions, and throws NotSupportedException from its navigation methods.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.DetailsView.Commands;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Unity;
using Unity.Resolution;
using Xunit;

namespace Inspect.Tests
{
    /// <summary>
    /// The details commands on a selected part, over the stand-in adapter.
    /// </summary>
    public partial class InspectJobsTests
    {
        [Fact]
        public async Task AddCad_WhileNoDetailsAreLoaded_CreatesNoFile()
        {
            // The part is a plain folder under the run's temporary folder, created empty.
            var part = Path.Combine(_folder, "Bracket");
            Directory.CreateDirectory(part);
            // The service maps the folder path to its node.
            var node = await ((IServiceCRUDable)Service).ReadFromUniqueIdentifier(_container.SecurityTokens, part);
            // NavigationService cannot be made where WPF does not load: the part is selected, its details not loaded.
            var navigation = new SelectedNode { SelectedItem = new TreeNode(_container, node) };
            // The override name must match the command's constructor parameter, or Unity would try
            // to build a real navigation service.
            var command = _ioc.Resolve<AddCadCommand>(new ParameterOverride("i_NavigationService", navigation));

            // The node is passed as IBranchable; a node without that interface would make the cast
            // throw here.
            command.ExecuteCommand((IBranchable)node);

            // Polled on a pool thread for up to 5000 ms; SpinUntil returns false on timeout,
            // failing the test instead of hanging it.
            Assert.True(await Task.Run(() => SpinWait.SpinUntil(() => !navigation.SelectedItem.IsBusy, 5000)));
            // Once the node is no longer busy, the part folder must still hold no files.
            Assert.Empty(Directory.GetFiles(part));
        }

        /// <summary>
        /// The navigation of the browser with one node selected.
        /// </summary>
        private class SelectedNode : INavigationService
        {
            /// <summary>
            /// Settable but unused by the shown code.
            /// </summary>
            public string Identity { get; set; }
            /// <summary>
            /// Null when nothing is selected; otherwise the service the selected node comes from.
            /// </summary>
            public IServiceCRUDable ParentService => SelectedItem?.GetParentService();
            public ObservableCollection<TreeNode> TreeCollection { get; } = new ObservableCollection<TreeNode>();
            public ObservableCollection<TreeNode> ActiveCollection { get; } = new ObservableCollection<TreeNode>();
            /// <summary>
            /// No sorted or unsorted views exist without WPF, so both are null.
            /// </summary>
            public ICollectionView SortedCollectionView => null;
            public ICollectionView UnsortedCollectionView => null;
            /// <summary>
            /// The navigated node is taken as the selected node's parent.
            /// </summary>
            public TreeNode NavigatedNode => SelectedItem?.Parent;
            public TreeNode SelectedItem { get; set; }
            public ObservableCollection<TreeNode> SelectedItems { get; } = new ObservableCollection<TreeNode>();
            /// <summary>
            /// Exactly one node is treated as selected.
            /// </summary>
            public bool IsMultiSelection => false;
            public Detail SelectedDetails { get; set; }
            /// <summary>
            /// Subscriptions are dropped, so no handler the command attaches is ever called.
            /// </summary>
            public event EventHandler ActiveCollectionChanged { add { } remove { } }
            public event NavigationService.ItemChangedHandler<Detail> SelectedDetailsChanged { add { } remove { } }
            public event NavigationService.ItemChangedHandler<TreeNode> SelectedItemChanged { add { } remove { } }
            public event NavigationService.MouseOverItemChangedHandler<TreeNode> MouseOverItemChanged { add { } remove { } }
            public event NavigationService.ItemsChangeHandler<ObservableCollection<TreeNode>> SelectedItemsChanged { add { } remove { } }
            /// <summary>
            /// Navigation and initialization are not supported; a command that reaches them gets
            /// NotSupportedException.
            /// </summary>
            public Task<bool> Initialize(IServiceCRUDable i_ActiveServiceUpdated) => throw new NotSupportedException();
            public void Initialize() => throw new NotSupportedException();
            public Task<bool> InitializeNode(TreeNode i_TreeNode) => throw new NotSupportedException();
            public Task RefreshNode(TreeNode i_TreeNode) => throw new NotSupportedException();
            public Task ReinitializeNode(INode i_Node) => throw new NotSupportedException();
            public Task Navigate(TreeNode i_TargetNode) => throw new NotSupportedException();
            public void Clear() => throw new NotSupportedException();
            public void ClearSelected() => throw new NotSupportedException();
        }
    }
}
