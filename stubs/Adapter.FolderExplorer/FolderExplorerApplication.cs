// Stand-in for PC-DMIS, the program that runs measurement routines on a measuring machine, as an outside adapter
// shows it to the host: no machine is run and nothing is measured; each routine the host sends gets a result
// with its name and time, no measured values, and a small report file. The host's monitor watches it as the machine:
// online while watched, busy while it runs a routine (for RunDuration, the estimate it reports), idle after.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_1.Adapter.Watch;
using Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// Runs the measurement routines that the host publishes and publishes a result for each; reports its state to
    /// the host's watch.
    /// </summary>
    public class FolderExplorerApplication : IAdapterApplication, IApplicationMeasurementRoutine, IAdapterExecutionView, IApplicationExecutionEventPublisher, IAdapterTransmitWatchState
    {
        /// <summary>
        /// The time the machine takes for a routine: the estimate it reports when it starts one.
        /// </summary>
        private static readonly TimeSpan RunDuration = TimeSpan.FromSeconds(1);

        private CancellationTokenSource _watch;

        public FolderExplorerApplication()
        {
            GlobalEventChannel.ChannelProvider.RegisterBeginBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) =>
                i_Channel.Subscribe<IList<INode>>(this, Execute));
        }

        public string Identity => "FolderExplorerApplication";

        public string Name => "PC-DMIS";

        public IList<string> SupportedFileTypes { get; } = new List<string> { ".prg" };

        public ChannelProvider ChannelProvider { get; } = new ChannelProvider();

        public event EventHandler WatchActivated;

        public event EventHandler WatchDeactivated;

        public event EventHandler<EventArgsWatchState> WatchStateChanged;

        /// <summary>
        /// The watch: online until <see cref="Stop"/>, then offline.
        /// </summary>
        public Task Start(IProgress<IProgressProvider> i_Progress)
        {
            var watch = _watch = new CancellationTokenSource();
            return new Task(() =>
            {
                WatchActivated?.Invoke(this, EventArgs.Empty);
                Report(WatchState.Online, Name);
                watch.Token.WaitHandle.WaitOne();
                Report(WatchState.Offline, Name);
                WatchDeactivated?.Invoke(this, EventArgs.Empty);
            }, TaskCreationOptions.LongRunning);
        }

        public void Stop()
        {
            _watch?.Cancel();
        }

        // Routines are added as files (the host's Add routine); PC-DMIS does not create or edit them here.
        public Task<Tuple<bool, string>> Create(IFileMeasurementRoutine i_File, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();
        public Task<Tuple<bool, string>> CreateFromMeasurmentRoutine(IFileMeasurementRoutine i_File, IFileMeasurementRoutine i_FileFrom, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();
        public Task<Tuple<bool, string>> CreateFromCad(IFileMeasurementRoutine i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();
        public Task<Tuple<bool, string>> CreateFromInspectionPlan(IFileMeasurementRoutine i_File, IFileInspectionPlan i_From, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();
        public Task<Tuple<bool, string>> Edit(IFileMeasurementRoutine i_File, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();
        public Task<Tuple<bool, string>> EditWithCad(IFileMeasurementRoutine i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) => throw new NotSupportedException();

        private void Report(WatchState i_State, string i_Message, TimeSpan i_EstimatedDuration = default(TimeSpan))
        {
            WatchStateChanged?.Invoke(this, new EventArgsWatchState(i_State, i_Message, i_EstimatedDuration, false));
        }

        /// <summary>
        /// Runs each measurement routine among the nodes and publishes its result with its report, each on its own channel.
        /// </summary>
        private async Task Execute(Task<IList<INode>> i_Nodes)
        {
            foreach (var routine in (await i_Nodes).OfType<IFileMeasurementRoutine>())
            {
                Report(WatchState.Busy, routine.Name, RunDuration);
                var result = new ExecutionResult { File = routine, Name = routine.Name, DateTime = DateTime.Now };
                await Task.Delay(RunDuration);
                result.ReportFilePaths.Add(WriteReport(result));
                using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(this))
                {
                    await channel.PublishAsync(this, result.AsTask<IExecutionResult>());
                }
                Report(WatchState.Idle, routine.Name);
            }
        }

        /// <summary>
        /// Writes the report of a run (the routine's name, the time and the routine's path) in the temporary folder.
        /// </summary>
        private static string WriteReport(ExecutionResult i_Result)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FolderExplorerReports")).FullName;
            string report = Path.Combine(folder, $"{i_Result.Name}_{i_Result.DateTime:yyyyMMddHHmmssfff}.txt");
            File.WriteAllLines(report, new[] { $"Routine: {i_Result.Name}", $"Time: {i_Result.DateTime:s}", $"Path: {i_Result.File.UID}" });
            return report;
        }
    }
}
