/*
 * Looks up an id typed on the start page across every registered service that implements
 * IServiceCRUDable and shows the result in a single shared lookup-details window. Each service is
 * first asked for an exact unique-identifier match, then, if it supports it, for partial
 * product-name matches. Matches are wrapped as tree nodes and written both to the navigation
 * service's selection and to the details view model, so the browser and the details window show
 * the same item. The start page view model must call Wire before the command runs, because
 * ExecuteCommand uses the stored ViewModel to clear the search box. If no service yields a match,
 * the window is put into its not-found state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beehive.Core;
using Beehive.Interfaces;
using Beehive.Services;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Beehive.Views.BackstageViews.LookupDetailsView;
using Beehive.Views.BackstageViews.LookupDetailsWindow;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Configuration;
using Honeycomb.Sdk.v1_1.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_2.Adapter.Service;
using Honeycomb.Sdk.v1_3.Adapter.Service;
using Honeycomb.Sdk.v1_3.Adapter.Service.Json;
using Honeycomb.Sdk.v1_3.Adapter.Service.Json.Nodes;
using Microsoft.Practices.ObjectBuilder2;
using NLog;
using Beehive.Properties;
using WpfWebUpdaterMVVM.Utility;

namespace Beehive.Views.BackstageViews.StartView.Commands
    {
    public class LookupCommand : IRelayCanExecuteParamCommand<string>, ILookupCommand
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IHoneycombContainer _container;
        private readonly LookupDetailsViewModel _detailsViewModel;
        /// <summary>
        /// Shared navigation state: SelectedItem and SelectedDetails set here are what other views
        /// bind to.
        /// </summary>
        private INavigationService _navigationService;

        public DynamicViewModelBase ViewModel { get; set; }

        public LookupCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, LookupDetailsViewModel i_DetailsViewModel)
        {
            _container = i_Container;

            this._navigationService = i_NavigationService;
            _detailsViewModel = i_DetailsViewModel;
        }

        public async void ExecuteCommand(string i_NodeId)
        {
            // The search box is cleared before the lookup starts, while the id to search for is
            // still held in i_NodeId.
            if (ViewModel is StartViewModel startViewModel)
            {
                startViewModel.LookupId = string.Empty;
            }

            MessageBoxService messageBoxService = new MessageBoxService();
            IServiceCRUDable[] serviceCruDables = _container.Services.OfType<IServiceCRUDable>().ToArray();

            // With no lookup-capable services, the window is closed instead of opened, and the
            // user sees a message.
            if (!serviceCruDables.Any())
            {
                LookupDetailsWindow.LookupDetailsWindow.CloseSingle();

                messageBoxService.Show(Resources.LookupCommand_ExecuteCommand_No_registered_adapters_with_lookup_ability_found);
                return;
            }

            var details = new List<Detail>();

            LookupDetailsWindow.LookupDetailsWindow.ShowSingle();

            // The window's view model hears SelectedDetailsChanged once the window has loaded.
            await System.Windows.Threading.Dispatcher.Yield(System.Windows.Threading.DispatcherPriority.ContextIdle);

            // Partial matches from an earlier lookup are removed so the list holds only this
            // lookup's results.
            _detailsViewModel.SelectedItems.Clear();

            // Every service is queried, and errors are handled per service, so one throwing
            // service does not stop the others.
            await serviceCruDables.ForEachAsync(async i_ServiceCruDable =>
            {
                try
                {
                    INode node = await i_ServiceCruDable.ReadFromUniqueIdentifier(_container.SecurityTokens, i_NodeId);
                    if (node != null)
                    {
                        // One level of wrapping is removed so the tree node is built from the
                        // wrapped node.
                        if (node is IInnerNode innerNode)
                        {
                            node = innerNode.InnerNode;
                        }

                        _navigationService.SelectedItem = TreeNodeWrapper.CreateTreeNode(_container, node);
                        _detailsViewModel.SelectedItem = _navigationService.SelectedItem;

                        // The Detail instances carry no data; the list's count records how many
                        // services produced a match.
                        details.Add(new Detail());

                        // This return leaves only this service's callback, and the remaining
                        // services are still queried.
                        return;
                    }
                    
                    // Partial product-name search is a fallback that runs only when the
                    // exact-identifier read returned null.
                    if (i_ServiceCruDable is ISupportReadFromPartialProductName supportReadFromPartialProductNameNode)
                    {
                        var nodeMatches = await supportReadFromPartialProductNameNode.ReadFromPartialProductName(_container.SecurityTokens,  i_NodeId);
                        if (nodeMatches != null && nodeMatches.Any())
                        {
                            nodeMatches.ForEach(i_Node =>
                            {
                                _detailsViewModel.SelectedItems.Add(TreeNodeWrapper.CreateTreeNode(_container, i_Node));
                            });
                            
                            // The first partial match becomes the selected item; a later service
                            // that matches overwrites both selections.
                            _navigationService.SelectedItem = _detailsViewModel.SelectedItems.FirstOrDefault();
                            _detailsViewModel.SelectedItem = _navigationService.SelectedItem;

                            details.Add(new Detail());
                        }
                    }
                }
                catch (Exception e)
                {
                    // The error is logged with the id and the failing service's Identity, and the
                    // window shows not-found for it.
                    Logger.Error(e, "Trying to lookup '" + i_NodeId + "' and (" + i_ServiceCruDable.Identity + ") service adapter threw");

                    LookupDetailsWindow.LookupDetailsWindow.SetNotFound();
                }
            });

            // Setting SelectedDetails tells listeners whether anything was found; for example, two
            // matching services give Count 2 and details[0] is used.
            _navigationService.SelectedDetails = details.Count == 0 ? null : details[0];
            if (details.Count == 0)
            {
                // An unknown id looked up again leaves SelectedDetails null, which raises no change.
                LookupDetailsWindow.LookupDetailsWindow.SetNotFound();
            }

            i_NodeId = string.Empty;
        }

        /// <summary>
        /// The command is enabled only when the id is not empty.
        /// </summary>
        public bool CanExecuteCommand(string i_NodeId)
        {
            return !i_NodeId.IsNullOrEmpty();
        }

        /// <summary>
        /// This stores the view model that owns the command and returns a new RelayCommand bound to
        /// this instance's execute and can-execute methods.
        /// </summary>
        public RelayCommand<string> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm;

            return new RelayCommand<string>(ExecuteCommand, CanExecuteCommand);
        }
    }
}
