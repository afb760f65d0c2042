/*
 * Keeps a stack of tree-node crumbs that mirrors the active location of a navigation service, and
 * offers home, up and back commands. The constructor registers the service with the navigation
 * manager and subscribes to its ActiveCollectionChanged event. The handler rebuilds the whole
 * stack from the sender node's ancestors. Each command shows the wait cursor and restores it in a
 * finally block, so an exception cannot leave the cursor stuck.
 */
namespace Beehive.Views.BackstageViews.BreadcrumbView
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Input;

    using Beehive.Core;
    using Beehive.Interfaces;
    using Beehive.Models;
    using Beehive.Views.BackstageViews.BrowserView.Models;

    using Galvonia.Base;
    using Galvonia.Commands;

    using NLog;
    using MediatorMessages = Beehive.Core.MediatorMessages;

    /// <summary>
    /// Represents the view model for the breadcrumb view.
    /// </summary>
    public class BreadcrumbViewModel : DynamicStatusViewModelBase
    {
        #region Fields
        private readonly INavigationManager _navigationManager;
        private readonly INavigationService _navigationService;
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the crumbs in the breadcrumb trail.
        /// </summary>
        public ObservableStack<TreeNode> Crumbs { get; set; }

        /// <summary>
        /// Gets or sets the home command.
        /// </summary>
        public RelayCommand HomeCommand { get; set; }

        /// <summary>
        /// Gets or sets the up command.
        /// </summary>
        public RelayCommand UpCommand { get; set; }

        /// <summary>
        /// Gets or sets the back command.
        /// </summary>
        public RelayCommand<TreeNode> BackCommand { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BreadcrumbViewModel"/> class.
        /// </summary>
        public BreadcrumbViewModel(INavigationManager i_NavigationManager, INavigationService i_NavigationService)
        {
            _navigationManager = i_NavigationManager;

            _navigationService = i_NavigationService;
            _navigationService.ActiveCollectionChanged += this.NavigationServiceOnActiveCollectionChanged;
            _navigationService.Identity = "Browser";
            _navigationManager.AddNavigationService(_navigationService);

            this.Crumbs = new ObservableStack<TreeNode>();
            this.UpCommand = new RelayCommand(this.OnUp);
            this.HomeCommand = new RelayCommand(async () =>
            {
                // Selections are cleared and the backstage menu is switched to "Home" before the
                // crumbs and the service are reset.
                _navigationManager.ClearAllSelections();

                await Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "Home");

                this.OnHome();
            });
            this.BackCommand = new RelayCommand<TreeNode>(this.OnBack);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BreadcrumbViewModel"/> class.
        /// </summary>
        public BreadcrumbViewModel()
        {
        }

        private async void OnHome()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // Clearing the crumbs first means the trail is empty even if Initialize throws.
                this.Crumbs.Clear();
                _navigationService.Initialize();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void OnUp()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // With one crumb or none there is no parent to go up to, so going up acts as going
                // home.
                if (this.Crumbs.Count <= 1)
                {
                    this.OnHome();
                    return;
                }

                // Popping the current crumb leaves its parent on top. With [A, B, C] and C on top,
                // C is removed and B is navigated to.
                this.Crumbs.Pop();
                var crumb = this.Crumbs.Peek();
                // This leaves the stack popped. Any full rebuild of the crumbs happens only in the
                // ActiveCollectionChanged handler.
                await _navigationService.Navigate(crumb);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void OnBack(TreeNode i_TreeNode)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // The crumb stack is not edited here. It changes only when the service raises
                // ActiveCollectionChanged.
                await _navigationService.Navigate(i_TreeNode);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void NavigationServiceOnActiveCollectionChanged(object i_Sender, EventArgs i_EventArgs)
        {
            var treeNode = i_Sender as TreeNode;
            // A sender that is not a TreeNode leaves the existing crumbs untouched.
            if (treeNode == null)
            {
                return;
            }

            this.Crumbs.Clear();

            // Ancestors are pushed in reversed order, and the active node is pushed last so it
            // sits on top of the stack.
            foreach (var node in treeNode.Ancestors(treeNode).Reverse())
            {
                // The flag is cleared on every ancestor so that only the top crumb is marked as
                // the current leaf.
                node.IsCurrentLeaf = false;
                this.Crumbs.Push(node);
            }

            this.Crumbs.Push(treeNode);
            this.Crumbs.Peek().IsCurrentLeaf = true;
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public override void Load()
        {
            _navigationService.ActiveCollectionChanged += this.NavigationServiceOnActiveCollectionChanged;
            // Loading always starts from home, with an empty trail and a freshly initialized
            // service.
            this.OnHome();
        }

        /// <summary>
        /// Uns the load.
        /// </summary>
        public override void UnLoad()
        {
        }
    }
}
