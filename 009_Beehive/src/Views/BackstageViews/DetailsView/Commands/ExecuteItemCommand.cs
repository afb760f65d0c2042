/*
 * Runs measurement routines by publishing a list of nodes on a global application-state channel,
 * and tracks whether a run is in progress. The constructor hooks begin and end broadcasts on the
 * command's own ChannelProvider, so the busy callbacks, IsExecuting and a mediator Executing
 * message follow each run. ExecuteCommand builds the node payload from a File, a recent item, a
 * multi-selection or a single tree node. It then checks that an execution-view adapter is
 * installed, publishes, and records the executed routines as recent items. CanExecuteCommand and
 * GetParentServiceFromObject find the owning service and the Execute permission for each argument
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Interfaces;
using Beehive.Models;
using Beehive.Properties;
using Beehive.Views.BackstageViews.BrowserView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Interfaces;
using Galvonia.Services.MessageBox;
using Galvonia.Services.MessageBox.Types;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Messages;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Shared;
using Microsoft.Practices.ObjectBuilder2;
using IServiceSecurity = Honeycomb.Sdk.v1_0.Adapter.Service.IServiceSecurity;
using IServiceCRUDable = Honeycomb.Sdk.v1_0.Adapter.Service.IServiceCRUDable;
using MediatorMessages = Beehive.Interfaces.MediatorMessages;

namespace Beehive.Views.BackstageViews.DetailsView.Commands
{
    public class ExecuteItemCommand : IRelayCanExecuteParamCommand<object>, IExecuteItemCommand, IApplicationStatePublisher
    {
        #region Fields

        private readonly IHoneycombContainer _container;
        private readonly INavigationService _navigationService;
        private readonly MessageBoxService _messageBoxService;
        private readonly IMediator _mediator;
        private readonly RecentExecutedFiles _recentExecutedFiles;

        #endregion

        /// <summary>
        /// This is typed as DetailsViewModel, so the as-cast in Wire leaves it null for any other
        /// view model.
        /// </summary>
        public DetailsViewModel ViewModel { get; set; }

        public string Identity { get; } = "Backstage Executecommand";
        /// <summary>
        /// This is a per-command provider whose begin and end callbacks are registered in the
        /// constructor.
        /// </summary>
        public ChannelProvider ChannelProvider { get; } = new ChannelProvider();

        /// <summary>
        /// Guards against overlapping runs. It is set at the start of ExecuteCommand and by the
        /// begin broadcast, and cleared in finally and by the end broadcast.
        /// </summary>
        private bool IsExecuting { get; set; }

        /// <summary>
        /// Callbacks that toggle IsBusy on the nodes of the current run. They are rebuilt in each
        /// ExecuteCommand before publishing, called with true on begin and with false on end.
        /// </summary>
        private List<Action<bool>> BusyIndicators { get; set; }

        public ExecuteItemCommand(IHoneycombContainer i_Container, INavigationService i_NavigationService, MessageBoxService i_MessageBoxService, IMediator i_Mediator, RecentExecutedFiles i_RecentExecutedFiles)
        {
            _recentExecutedFiles = i_RecentExecutedFiles;
            _container = i_Container;
            _navigationService = i_NavigationService;
            _messageBoxService = i_MessageBoxService;
            _mediator = i_Mediator;

            BusyIndicators = new List<Action<bool>>();

            // The handler ignores its node list, and the channel registrations below pass null for
            // it.
            ApplicationStateEventHandler<IList<INode>> stateHandler = new ApplicationStateEventHandler<IList<INode>>
            {
                OnBeginBroadcast = i_Nodes =>
                {
                    BusyIndicators?.ForEach(i_X => i_X(true));
                    IsExecuting = true;
                    // Mediator colleagues receive true here and false from OnEndBroadcast.
                    _mediator.NotifyColleagues(MessageService.Executing, true);
                },
                OnEndBroadcast = i_Nodes =>
                {
                    BusyIndicators?.ForEach(i_X => i_X(false));
                    IsExecuting = false;
                    _mediator.NotifyColleagues(MessageService.Executing, false);
                },
            };

            // The execution begins and ends with the channel it is published on.
            ChannelProvider.RegisterBeginBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) => stateHandler.OnBeginBroadcast(null));
            ChannelProvider.RegisterEndBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) => stateHandler.OnEndBroadcast(null));
        }

        public async void ExecuteCommand(object i_Obj)
        {
            // A second invocation during a run asks whether to stop it. Answering No returns and
            // leaves the run going, while Yes sends StopExecution and returns without starting a
            // new run.
            if (IsExecuting)
            {
                bool cancelExecution = _messageBoxService.ShowYesNo(Resources.Measurement_routine_is_already_in_execution) == DialogResults.No;

                if (cancelExecution)
                    return;

                // The stop message is sent from a worker thread, and the method returns
                // afterwards.
                await Task.Run(async () =>
                {
                    await this._mediator.NotifyColleagues<MediatorMessages>(MediatorMessages.StopExecution,
                      "Measure", false);

                });
                return;
            }
            // The flag is set before the payload is built, so a repeated click during the awaits
            // below takes the stop branch.
            IsExecuting = true;

            try
            {
                List<INode> executionPayloadNodes = new List<INode>();

                // Drops the callbacks left from the previous run.
                BusyIndicators.Clear();
                
                // A File argument executes that file's node and makes the selected item show busy.
                // The file's IsFileDownloaded is set when the container's application execution
                // end broadcast arrives.
                if (i_Obj is File file)
                {
                    executionPayloadNodes.Add(file.Current);

                    if (_navigationService?.SelectedItem != null)
                    {
                        BusyIndicators.Add(value =>
                        {
                            _navigationService.SelectedItem.IsBusy = value;
                        });
                    }

                    _container.Applications.RegisterEndBroadcast<IApplicationExecutionEventPublisher>(
                        (i_Adapter, i_Channel) =>
                        {
                            file.IsFileDownloaded = true;
                        });
                }
                else if (i_Obj is RecentExecutedItem recent)
                {
                    // A recent routine is read back from its service.
                    executionPayloadNodes.Add(await GetParentServiceFromObject(recent).ReadFromUniqueIdentifier(_container.SecurityTokens, recent.RoutineId));
                }
                else
                {
                    // With no File or recent item, the payload comes from navigation: every
                    // selected item in multi-selection mode, otherwise the TreeNode argument.
                    if (_navigationService.IsMultiSelection)
                    {
                        // An empty multi-selection returns here, and finally still clears
                        // IsExecuting.
                        if (!_navigationService.SelectedItems.Any())
                            return;

                        _navigationService.SelectedItems.ForEach(i_Item => executionPayloadNodes.Add(i_Item.Current));

                        // During a multi-selection run, the navigated node and each selected item
                        // show busy.
                        BusyIndicators.Add(value =>
                        {
                            _navigationService.NavigatedNode.IsBusy = value;
                        });

                        foreach (TreeNode item in _navigationService.SelectedItems)
                        {
                            BusyIndicators.Add(value =>
                            {
                                item.IsBusy = value;
                            });
                        }
                    }
                    else
                    {
                        // If the argument is not a TreeNode, the payload stays empty and the flow
                        // continues to the adapter check.
                        if (i_Obj is TreeNode selectedNode)
                        {
                            // A node without a parent is not executed and nothing is published.
                            if (selectedNode.Parent == null)
                                return;

                            BusyIndicators.Add(value =>
                            {
                                selectedNode.IsBusy = value;
                            });

                            if (selectedNode.Parent != null)
                            {
                                BusyIndicators.Add(value =>
                                {
                                    selectedNode.Parent.IsBusy = value;
                                });
                            }

                            executionPayloadNodes.Add(selectedNode.Current);
                        }
                    }
                }

                //  #32083 - If no adapters install that support IExecutionView, inform the user.
                bool hasExecutor = _container.Adapters.Any(i_X => i_X is IAdapterExecutionView);
                // The container's adapters are searched for any IAdapterExecutionView. Without one
                // the user gets a message and nothing is published.
                if (!hasExecutor)
                {
                    _messageBoxService.Show(Resources.No_Add_ons_Installed_That_Can_Perform_This_Action_Message);
                    return;
                }

                // Publishing raises the begin and end broadcasts that drive the busy callbacks and
                // the Executing message.
                await this.ExecutePayloadNodes(executionPayloadNodes);

                // The executed routines are the recent ones.
                _recentExecutedFiles.LoadAll();
                // Only payload nodes that are IFileMeasurementRoutine are added as recent items,
                // each under the service resolved from the original argument.
                foreach (INode routine in executionPayloadNodes.OfType<IFileMeasurementRoutine>())
                {
                    await _recentExecutedFiles.AddRecentItem(GetParentServiceFromObject(i_Obj), RecentExecutedItem.RecentExecutedType.Routine, routine.Name, routine.UID);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a failed read of a recent routine, shows the message of
                // the exception returned by GetInnermostException.
                _messageBoxService.ShowError(e.GetInnermostException().Message);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        /// <summary>
        /// Opens a global channel with this command as publisher and publishes the nodes; the using
        /// block disposes the channel. A null publish result is reported as no add-on able to
        /// perform the action.
        /// </summary>
        private async Task ExecutePayloadNodes(IList<INode> i_Payloads)
        {
            using (GlobalEventChannel<IApplicationStatePublisher> channel = new GlobalEventChannel<IApplicationStatePublisher>(this))
            {
                if (await channel.PublishAsync(this, i_Payloads.AsTask()) == null)
                {
                    this._messageBoxService.Show(Resources.No_Add_ons_Installed_That_Can_Perform_This_Action_Message);
                }
            }
        }

        public bool CanExecuteCommand(object i_Obj)
        {
            bool canExecute = false;

            // A tree node whose current node is the RootNode is never executable.
            if (i_Obj is TreeNode node && node.Current is RootNode)
            {
                return false;
            }

            // Without a resolvable parent service the command stays disabled. With one, it is
            // enabled unless the service's security denies Execute on measurement routines.
            IServiceCRUDable parentService = GetParentServiceFromObject(i_Obj);
            if (parentService != null)
            {
                canExecute = true;
                if (parentService is IServiceSecurity security)
                {
                    canExecute = security.IsAllowableActivity(_container.SecurityTokens,
                        PermissionFactory<Execute, IFileMeasurementRoutine>.Get());
                }
            }

            return canExecute;
        }

        /// <summary>
        /// Finds the owning service by argument type: a tree node's parent service, a File's
        /// ParentService, or a routine-type recent item's service if it is IServiceCRUDable. A null
        /// argument uses the selected tree node's parent service, and any other argument yields
        /// null.
        /// </summary>
        private IServiceCRUDable GetParentServiceFromObject(object i_Obj)
        {
            switch (i_Obj)
            {
                case TreeNode node: return node.GetParentService();
                case File file: return file.ParentService;
                case RecentExecutedItem recent when recent.Type == RecentExecutedItem.RecentExecutedType.Routine: return recent.ParentService as IServiceCRUDable;
                case null when _navigationService?.SelectedItem is TreeNode selectedItem: return selectedItem.GetParentService();
            }
            
            return null;
        }

        public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as DetailsViewModel;
            return new RelayCommand<object>(this.ExecuteCommand, this.CanExecuteCommand);
        }
    }
}
