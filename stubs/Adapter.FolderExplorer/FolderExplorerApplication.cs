// Stand-in for PC-DMIS, the program that runs measurement routines on a measuring machine, as an outside adapter
// shows it to the host: no machine is run and nothing is measured; each routine the host sends gets a result
// with its name and time and no measured values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// Runs the measurement routines that the host publishes and publishes a result for each.
    /// </summary>
    public class FolderExplorerApplication : IAdapterApplication, IAdapterExecutionView, IApplicationExecutionEventPublisher
    {
        public FolderExplorerApplication()
        {
            GlobalEventChannel.ChannelProvider.RegisterBeginBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) =>
                i_Channel.Subscribe<IList<INode>>(this, Execute));
        }

        public string Identity => "FolderExplorerApplication";

        public string Name => "PC-DMIS";

        public IList<string> SupportedFileTypes { get; } = new List<string> { ".prg" };

        public ChannelProvider ChannelProvider { get; } = new ChannelProvider();

        /// <summary>
        /// Publishes a result for each measurement routine among the nodes, each on its own channel.
        /// </summary>
        private async Task Execute(Task<IList<INode>> i_Nodes)
        {
            foreach (var routine in (await i_Nodes).OfType<IFileMeasurementRoutine>())
            {
                using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(this))
                {
                    var result = new ExecutionResult { File = routine, Name = routine.Name, DateTime = DateTime.Now };
                    await channel.PublishAsync(this, result.AsTask<IExecutionResult>());
                }
            }
        }
    }
}
