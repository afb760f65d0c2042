/*
 * Drives the lookup details window: it tracks a lookup state that the window shows, closes that
 * window, and publishes the selected tree node as application state. While loaded, it listens to
 * the navigation service's selected-details event and, through the UI-thread helper, refreshes
 * whether the product command can run and moves the state between Looking, Normal, List and
 * NotFound. The product command takes the selection from the details view model, closes the
 * window, then publishes a one-node list on a global channel with this instance as the publisher.
 * The parameterless constructor leaves the navigation service and details view model null, so
 * Load, UnLoad and the commands need the other constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.LookupDetailsView;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services;
using Honeycomb.Sdk;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using JetBrains.Annotations;

namespace Beehive.Views.BackstageViews.LookupDetailsWindow
{
    /// <summary>
    /// The view model for the LookupDetailsWindow
    /// </summary>
    public class LookupDetailsWindowViewModel : DynamicStatusViewModelBase, IApplicationStatePublisher
    {
        /// <summary>
        /// The details view model
        /// </summary>
        public LookupDetailsViewModel DetailsViewModel { get; set; }

        /// <summary>
        /// Gets the application state publisher command.
        /// </summary>
        public RelayCommand ExecuteProductCommand { get; set; }

        /// <summary>
        /// The navigation service.
        /// </summary>
        public INavigationService NavigationService;

        /// <summary>
        /// Gets the close command
        /// </summary>
        public RelayCommand CloseCommand { get; set; }

        /// <summary>
        /// Gets the next command
        /// </summary>
        public RelayCommand NextCommand { get; set; }

        /// <summary>
        /// Gets the state of the lookup
        /// </summary>
        public LookupStates LookupState
        {
            // Backed by the base class's property store; the window's static SetNotFound also
            // writes this value.
            get => this.Get<LookupStates>();
            set => this.Set(value);
        }

        /// <summary>
        /// The lookup states
        /// </summary>
        public enum LookupStates
        {
            /// <summary>
            /// Looking is the start state and the state when no parent service is known, Normal and
            /// List apply once a parent service exists, and NotFound applies when no details are
            /// selected.
            /// </summary>
            Normal,
            Looking,
            List,
            NotFound
        }

        /// <summary>
        /// Gets the activity identity.
        /// </summary>
        public string Identity => "Lookup";
    
        /// <summary>
        /// Gets the channel provider.
        /// </summary>
        public ChannelProvider ChannelProvider { get; } = new ChannelProvider();

        /// <summary>
        /// Create a new instance of the LookupDetailsWindowViewModel class.
        /// </summary>
        public LookupDetailsWindowViewModel(INavigationService i_NavigationService, LookupDetailsViewModel i_DetailsViewModel)
        {
            this.NavigationService = i_NavigationService;
            this.DetailsViewModel = i_DetailsViewModel;

            // Enablement is judged from the navigation service's selection, while execution reads
            // the details view model's selection; each is checked on its own.
            this.ExecuteProductCommand = new RelayCommand(
                async () => await this.ExecuteItemProductCommand(),
                this.CanExecuteItemProductCommand);
            this.CloseCommand = new RelayCommand(this.CloseWindow);
            // Next returns the window to Normal, for example after NotFound, without touching any
            // selection.
            this.NextCommand = new RelayCommand(()=>
            {
                this.LookupState = LookupStates.Normal;
            });

            // Stays Looking until the first selected-details change moves it.
            this.LookupState = LookupStates.Looking;
        }

        /// <summary>
        /// Create a new instance of the LookupDetailsWindowViewModel class.
        /// </summary>
        public LookupDetailsWindowViewModel()
        {
        }

        /// <summary>
        /// Close the dialog
        /// </summary>
        private void CloseWindow()
        {
            // Finds the window by exact type among open application windows rather than by the
            // static handle; LINQ First throws InvalidOperationException when none is open.
            Window dialogWindow = Application.Current.Windows.Cast<Window>().First(i_Window => i_Window.GetType() == typeof(LookupDetailsWindow));
            dialogWindow.Close();
        }

        private async Task ExecuteItemProductCommand()
        {
            TreeNode selectedItem = this.DetailsViewModel.SelectedItem;
            // With no selection, or a selection without a parent service, nothing is published and
            // the window stays open.
            if (selectedItem?.GetParentService() == null)
            {
                return;
            }
            // The window closes before the publish, so it is already gone while the await runs.
            this.CloseWindow();

            // The payload is a list holding only the selected item's Current node.
            List<INode> nodes = new List<INode>(){selectedItem.Current};
            // The using block disposes the channel after the publish has completed.
            using (GlobalEventChannel<IApplicationStatePublisher> channel = new GlobalEventChannel<IApplicationStatePublisher>(this))
            {
                await channel.PublishAsync(this, nodes.AsTask<IList<INode>>());
            }
        }

        private bool CanExecuteItemProductCommand()
        {
            TreeNode selectedItem = this.NavigationService?.SelectedItem;
            IServiceCRUDable selectedItemParent = selectedItem?.GetParentService();
            return selectedItemParent != null;
        }

        #region IApplicationStatePublisher Members

        /// <inheritdoc />
        public override void Load()
        {
            // Each Load adds the handler again, so every Load needs a matching UnLoad or one
            // change runs the handler more than once.
            this.NavigationService.SelectedDetailsChanged += this.NavigationServiceOnSelectedDetailsChanged;
        }

        /// <inheritdoc />
        public override void UnLoad()
        {
            this.NavigationService.SelectedDetailsChanged -= this.NavigationServiceOnSelectedDetailsChanged;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// On selected detail navigation changed
        /// </summary>
        /// <param name="i_Sender">Sender</param>
        /// <param name="i_OldDetail">OldValue</param>
        /// <param name="i_NewDetail">NewValue</param>
        private void NavigationServiceOnSelectedDetailsChanged(object i_Sender, Detail i_OldDetail, Detail i_NewDetail)
        {
            // The work goes through RunOnUi so the command refresh and the bound state change
            // happen on the UI thread.
            Galvonia.Services.Services.WindowService.RunOnUi(
                () =>
                {
                    this.ExecuteProductCommand.RaiseCanExecuteChanged();
                    
                    // The first matching branch wins. Example: details present, a parent service
                    // set and two selected items gives List; zero items gives Normal; no parent
                    // service gives Looking; null details gives NotFound whatever else is set.
                    if (this.NavigationService.SelectedDetails == null)
                    {
                        this.LookupState = LookupStates.NotFound;
                    }
                    else if (this.NavigationService.ParentService != null)
                    {
                        this.LookupState = this.DetailsViewModel.SelectedItems.Any() ? LookupStates.List : LookupStates.Normal;
                    }
                    else if (this.NavigationService.ParentService == null)
                    {
                        this.LookupState = LookupStates.Looking;
                    }

                    return true;
                });
        }
        #endregion
    }
}
