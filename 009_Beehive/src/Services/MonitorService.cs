/*
 * Watches the container's watch adapters and merges their events into one WatchState, which is
 * published through the mediator. Start subscribes to each adapter's optional log, execution,
 * resource and state events. It also hooks execution results so reports are sent through
 * asset-event services, and it starts the tasks the adapters return. Stop reverses those
 * subscriptions, stops the adapters and awaits the tasks. Execution and state events update a
 * per-sender table, and OnUpdateState derives the combined state from it. A one-shot timer resets
 * the state to Idle after the latest estimated end time. Log, resource, execution and state events
 * are also forwarded to the container's receiving watch adapters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvonia.Threading.Mediator;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Events;
using Honeycomb.Sdk.v1_1.Adapter.Watch;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;
using NLog;

namespace Beehive.Services
{
	public class MonitorService
	{
		private readonly IHoneycombContainer _container;
		private readonly IMediator _mediator;
		/// <summary>
		/// Null until the first Start. IsRunning is true only while this list holds tasks, and Stop
		/// clears it.
		/// </summary>
		private List<Task> _tasks;
		private Timer _resourceTimer;
		private DateTime _resourceTimerDueTime;
		private WatchState _state;
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Holds the latest event and state for each sender object. Entries are overwritten and
		/// never removed, so a sender's last state keeps counting in the combined state.
		/// </summary>
		private readonly Dictionary<object, Tuple<EventArgsWatchBase, WatchState>> _objectStates =
			new Dictionary<object, Tuple<EventArgsWatchBase, WatchState>>();

		public bool IsRunning => _tasks?.Any() ?? false;

		public WatchState State
		{
			get { return _state; }
			set
			{
				// Only real changes are published, so a repeated identical state sends no
				// OnWatchStateChanged notification.
				if (_state == value) return;
				_state = value;
				_mediator.NotifyColleagues<string>("OnWatchStateChanged", value);
			}
		}

		private System.Progress<IProgressProvider> ProgressHandler { get; }

		public MonitorService(IHoneycombContainer i_HoneycombContainer, IMediator i_Mediator)
		{
			_container = i_HoneycombContainer;
			_mediator = i_Mediator;
			// Starting Offline means IgnoreStateChange drops every update until some adapter
			// reports Online.
			State = WatchState.Offline;
			// Progress<T> raises ProgressChanged on the SynchronizationContext captured here, or
			// on the thread pool when there is none.
			ProgressHandler = new System.Progress<IProgressProvider>();
			ProgressHandler.ProgressChanged += ProgressHandlerOnProgressChanged;
		}

		private void ProgressHandlerOnProgressChanged(object i_Sender, IProgressProvider i_ProgressProvider)
		{
			// Only progress reports that carry a message are logged; others are ignored.
			if (i_ProgressProvider is IProgressMessage msg)
				_logger.Trace($"{this}>>> {msg.Message}:{msg.Title}");
		}

		public void Start()
		{
			_logger.Trace($"{this}>>> Start");
			_tasks = new List<Task>();
			// Only adapters that implement the v1.1 IAdapterTransmitWatch are monitored. Each
			// optional interface below adds one more subscription.
			foreach (var monitorable in _container.Adapters.OfType<Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatch>())
			{
				_logger.Trace($"{this}>>> Monitorable {monitorable.Identity}");
				monitorable.WatchActivated += WatchActivated;
				monitorable.WatchDeactivated += WatchDeactivated;
				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchLog
					monitorableLog = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchLog;
				if (monitorableLog != null)
				{
					monitorableLog.WatchLogged += OnWatchLogged;
				}

				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchExecution
					monitorableExecution = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchExecution;
				if (monitorableExecution != null)
				{
					monitorableExecution.WatchExecutionChanged += OnWatchExecutionChanged;
				}

                Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchResource
					monitorableResource = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchResource;
				if (monitorableResource != null)
				{
					monitorableResource.WatchResourceChanged += OnWatchResourceChanged;
				}

				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchState
					monitorableState = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchState;
				if (monitorableState != null)
				{
					monitorableState.WatchStateChanged += StateWatchOnWatchStateChanged;
				}

				IApplicationExecutionEventPublisher executionEventPublisher =
					monitorable as IApplicationExecutionEventPublisher;
				if (executionEventPublisher != null)
				{
					// On each begin-broadcast, this service subscribes to execution results. For
					// every report path, every asset-event service sends that report with the
					// failed count twice and then the passed count. For example, 2 paths and 3
					// services give 6 SendReport calls.
					executionEventPublisher.ChannelProvider
						.RegisterBeginBroadcast<IApplicationExecutionEventPublisher>(
							(i_Adapter, i_Channel) =>
							{
								i_Channel.Subscribe<IExecutionResult>(
									this,
									i_Task =>
									{
										// Result blocks until the task completes, and it rethrows
										// a failure wrapped in AggregateException.
										var result = i_Task.Result;
										foreach (var reportFilePath in result.ReportFilePaths)
										{
											foreach (IServiceAssetEvents adapterService in _container.Services.OfType<IServiceAssetEvents>())
											{
												var assetEvent = adapterService.GetAssetEvent<ExecutionEvent>(_container.SecurityTokens);
												assetEvent.SendReport(reportFilePath, result.Failed.ToString(),
													result.Failed.ToString(), result.Passed.ToString());
											}
										}

										return Task.CompletedTask;
									});
							});
				}


				_tasks.Add(monitorable.Start(ProgressHandler));
			}

			// The tasks are started only after every adapter has been wired up. Task.Start throws
			// if a task was already started, so each adapter's Start must return an unstarted
			// task.
			_tasks.ForEach(i_X => { i_X.Start(); });
		}

		public async Task Stop()
		{
			// There is nothing to undo when Start was never called or Stop has already run.
			if (_tasks == null || _tasks.Count == 0)
			{
				return;
			}

			_logger.Trace($"{this}>>> Stop");
			foreach (var monitorable in _container.Adapters.OfType<Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatch>())
			{
				monitorable.WatchActivated -= WatchActivated;
				monitorable.WatchDeactivated -= WatchDeactivated;
				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchLog
					monitorableLog = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchLog;
				if (monitorableLog != null)
				{
					monitorableLog.WatchLogged -= OnWatchLogged;
				}

				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchExecution
					monitorableExecution = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchExecution;
				if (monitorableExecution != null)
				{
					monitorableExecution.WatchExecutionChanged -= OnWatchExecutionChanged;
				}

				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchResource
					monitorableResource = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchResource;
				if (monitorableResource != null)
				{
					monitorableResource.WatchResourceChanged -= OnWatchResourceChanged;
				}

				Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchState
					monitorableState = monitorable as Honeycomb.Sdk.v1_1.Adapter.Watch.IAdapterTransmitWatchState;
				if (monitorableState != null)
				{
					monitorableState.WatchStateChanged -= StateWatchOnWatchStateChanged;
				}

				IApplicationExecutionEventPublisher executionEventPublisher =
					monitorable as IApplicationExecutionEventPublisher;
				if (executionEventPublisher != null)
				{
					// Registers a begin-broadcast callback that removes this service's
					// execution-result subscription from the channel.
					executionEventPublisher.ChannelProvider
						.RegisterBeginBroadcast<IApplicationExecutionEventPublisher>((i_EventSource, i_Channel) =>
						{
							i_Channel.Unsubscribe<IExecutionResult>(this);
						});
				}

				// Each adapter is stopped before the tasks are awaited, so its task can finish.
				monitorable.Stop();
			}

			// WhenAll rethrows a task's failure; in that case the list is not cleared.
			await Task.WhenAll(_tasks.ToArray());
			_tasks.Clear();
		}

		private void WatchActivated(object i_Sender, EventArgs i_EventArgs)
		{
			if (i_Sender is IEventObject eventObject) _logger.Trace($"{this}>>> Activated {eventObject.Identity}");
		}

		private void WatchDeactivated(object i_Sender, EventArgs i_EventArgs)
		{
			if (i_Sender is IEventObject eventObject) _logger.Trace($"{this}>>> Dectivated {eventObject.Identity}");
		}

		private void OnWatchExecutionChanged(object i_Sender, EventArgsWatchExecution i_EventArgsWatchExecution)
		{
			try
			{
				// IsExecuting maps to Busy, otherwise Idle. Exceptions from updating or forwarding
				// are logged and swallowed, so they do not reach the adapter that raised the
				// event.
				OnUpdateState(i_Sender, i_EventArgsWatchExecution,
					i_EventArgsWatchExecution.IsExecuting ? WatchState.Busy : WatchState.Idle);
				_container.SendToReceiveWatchAdapters(i_EventArgsWatchExecution);
			}
			catch (Exception exception)
			{
				_logger.Error($"{this}>>> {exception.Message}:{exception.InnerException?.Message} {exception.Source}");
			}
		}

		private void OnWatchResourceChanged(object i_Sender, EventArgsWatchResource i_EventArgsWatchResource)
		{
			try
			{
				_container.SendToReceiveWatchAdapters(i_EventArgsWatchResource);
			}
			catch (Exception exception)
			{
				_logger.Error($"{this}>>> {exception.Message}:{exception.InnerException?.Message} {exception.Source}");
			}
		}

		private void StateWatchOnWatchStateChanged(object i_Sender, EventArgsWatchState i_EventArgsWatchState)
		{
			try
			{
				OnUpdateState(i_Sender, i_EventArgsWatchState, i_EventArgsWatchState.WatchState);
				_container.SendToReceiveWatchAdapters(i_EventArgsWatchState);
			}
			catch (Exception exception)
			{
				_logger.Error($"{this}>>> {exception.Message}:{exception.InnerException?.Message} {exception.Source}");
			}
		}

		private void OnWatchLogged(object i_Sender, EventArgsWatchLog i_EventArgsWatchLog)
		{
			// The message is logged before forwarding, so it is recorded even if forwarding
			// throws.
			_logger.Trace($"{this}>>> {i_EventArgsWatchLog.Message}");
			try
			{
				_container.SendToReceiveWatchAdapters(i_EventArgsWatchLog);
			}
			catch (Exception exception)
			{
				_logger.Error($"{this}>>> {exception.Message}:{exception.InnerException?.Message} {exception.Source}");
			}
		}

		private void OnUpdateState(object i_Sender, EventArgsWatchBase i_EventArgs, WatchState i_WatchState)
		{
			lock (State)
			{
				// Updates are dropped while the state is Offline unless Online arrives, and while
				// it is ExceptionOn unless ExceptionOff or Offline arrives. Dropped updates are
				// not stored in the table.
				if (IgnoreStateChange(i_WatchState))
				{
					return;
				}

				_objectStates[i_Sender] = new Tuple<EventArgsWatchBase, WatchState>(i_EventArgs, i_WatchState);
				// Any pending Idle timer is cancelled before recomputing, so only a timer created
				// below can fire.
				ShutdownTimer();
				var estimatedDuration = GetEstimatedDuration();
				// Rules in priority order: any ExceptionOn wins; next, any Busy sender whose
				// DateTime plus EstimatedDuration is still ahead gives Busy; next, all Offline
				// gives Offline; otherwise a remaining estimate gives Busy, else Idle. For
				// example, two Idle senders, one ending 10 s ahead, give Busy through the
				// estimate.
				State = _objectStates.Any(i_X => i_X.Value.Item2 == WatchState.ExceptionOn)
					? WatchState.ExceptionOn
					: _objectStates.Any(i_X =>
						i_X.Value.Item2 == WatchState.Busy && i_X.Value.Item1.DateTime + i_X.Value.Item1.EstimatedDuration >
						DateTime.Now)
						? WatchState.Busy
						: _objectStates.All(i_X => i_X.Value.Item2 == WatchState.Offline)
							? WatchState.Offline
							: estimatedDuration > TimeSpan.Zero
								? WatchState.Busy
								: WatchState.Idle;
				// A timer is created only when the new state is neither Offline nor ExceptionOn
				// and some estimate is still running.
				if (IsTimerSupportedState() && estimatedDuration > TimeSpan.Zero)
				{
					CreateTimer(estimatedDuration);
				}
			}
		}

		private TimeSpan GetEstimatedDuration()
		{
			// Starts at now, so the result is about zero when every end time has passed; otherwise
			// it is the span to the latest end time. For example, end times of now+3 s and now+8 s
			// give 8 s.
			var latestEndTime = DateTime.Now;
			foreach (var kvp in _objectStates)
			{
				var endTime = kvp.Value.Item1.DateTime + kvp.Value.Item1.EstimatedDuration;
				if (endTime > latestEndTime)
				{
					latestEndTime = endTime;
				}
			}

			return latestEndTime - DateTime.Now;
		}

		private bool IgnoreStateChange(WatchState i_WatchState)
		{
			if (State == WatchState.Offline && i_WatchState != WatchState.Online)
			{
				return true;
			}
			else if (State == WatchState.ExceptionOn
			         && i_WatchState != WatchState.ExceptionOff && i_WatchState != WatchState.Offline)
			{
				return true;
			}

			return false;
		}

		private bool IsTimerSupportedState()
		{
			return State != WatchState.Offline && State != WatchState.ExceptionOn;
		}

		private void CreateTimer(TimeSpan i_EstimatedDuration)
		{
			if (i_EstimatedDuration > TimeSpan.Zero)
			{
				// A period of TimeSpan.Zero makes the timer fire once, on a thread-pool thread. It
				// sets Idle and sends an Idle state event without touching the per-sender table,
				// so the next event recomputes from the stored entries.
				_resourceTimer = new Timer(i_State =>
				{
					State = WatchState.Idle;
					_container.SendToReceiveWatchAdapters(new EventArgsWatchState(
						WatchState.Idle, String.Empty, TimeSpan.Zero, true));
				}, null, i_EstimatedDuration, TimeSpan.Zero);
				_resourceTimerDueTime = DateTime.Now + i_EstimatedDuration;
			}
		}

		private void ShutdownTimer()
		{
			// Does nothing when no timer exists, so OnUpdateState can call it unconditionally.
			if (_resourceTimer == null) return;
			_resourceTimer.Dispose();
			_resourceTimer = null;
		}
	}
}
