/*
 * Tests of the SDK's event channels and of archiving execution results. A global channel takes its
 * begin and end callbacks from the static GlobalEventChannel.ChannelProvider; an adapter channel
 * takes them from the adapters' own providers. By the time a channel publishes, its begin
 * callbacks have subscribed their handlers, and disposing the channel runs its end callbacks. The
 * tests check that handlers finish before the end callbacks, that a throwing handler faults only
 * its own task, and what PublishAsync returns. The global test unregisters its callbacks in
 * finally, because that provider is shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Xunit;

namespace Inspect.Tests
{
    public class HoneycombSdkTests
    {
        /// <summary>
        /// Serves both as the publisher interfaces and as an adapter whose own ChannelProvider
        /// holds adapter-level callbacks.
        /// </summary>
        private class Publisher : IApplicationStatePublisher, IApplicationExecutionEventPublisher, IAdapter
        {
            public string Identity => "Publisher";
            public ChannelProvider ChannelProvider { get; } = new ChannelProvider();
        }

        private class Node : INode
        {
            public string Name { get; set; }
            /// <summary>
            /// The UID is just the name.
            /// </summary>
            public string UID => Name;
        }

        [Fact]
        public async Task GlobalChannel_ReachesTheGlobalRegistrations_AndEndsThemOnDispose()
        {
            var host = new Publisher();
            IList<INode> received = null;
            IEventChannel ended = null;
            // The begin callback subscribes this test instance and keeps the awaited node list it
            // receives.
            GlobalEventChannel.ChannelProvider.RegisterBeginBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) =>
                i_Channel.Subscribe<IList<INode>>(this, async i_Task => received = await i_Task));
            GlobalEventChannel.ChannelProvider.RegisterEndBroadcast<IApplicationStatePublisher>((i_Source, i_Channel) => ended = i_Channel);
            try
            {
                IList<INode> nodes = new List<INode> { new Node { Name = "routine" } };
                GlobalEventChannel<IApplicationStatePublisher> channel;
                using (channel = new GlobalEventChannel<IApplicationStatePublisher>(host))
                {
                    // One handler task: the one the global begin callback subscribed.
                    var handlers = await channel.PublishAsync(host, nodes.AsTask());
                    Assert.Single(handlers);
                    Assert.Same(nodes, received);
                    // The channel is still open, so the end callback has not run.
                    Assert.Null(ended);
                }
                // Leaving the using block ran the end callback with this channel.
                Assert.Same(channel, ended);
            }
            finally
            {
                // The provider is shared by the process, so these callbacks must not outlive the
                // test.
                GlobalEventChannel.ChannelProvider.UnRegisterBeginBroadcast<IApplicationStatePublisher>();
                GlobalEventChannel.ChannelProvider.UnRegisterEndBroadacast<IApplicationStatePublisher>();
            }
        }

        [Fact]
        public void AdapterChannel_DeliversTheResultToTheHostsRegistrations_BeforeTheEndCallback()
        {
            var adapter = new Publisher();
            var adapters = new List<IAdapter> { adapter };
            var host = new object();
            var log = new List<string>();
            // The extension registers the callbacks for the adapters in the list.
            adapters.RegisterBeginBroadcast<IApplicationExecutionEventPublisher>((i_Source, i_Channel) =>
                i_Channel.Subscribe<IExecutionResult>(host, async i_Task => { await Task.Delay(50); var name = (await i_Task).Name; lock (log) log.Add(name); }));
            adapters.RegisterEndBroadcast<IApplicationExecutionEventPublisher>((i_Source, i_Channel) => { lock (log) log.Add("end " + i_Source.Identity); });

            using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(adapter))
            {
                channel.Publish(adapter, new ExecutionResult { Name = "routine" }.AsTask<IExecutionResult>());
            }

            Assert.Equal(new[] { "routine", "end Publisher" }, log);
        }

        [Fact]
        public void AdapterChannel_AFailingHandler_StillEndsTheBroadcastOnDispose()
        {
            var adapter = new Publisher();
            var ended = false;
            adapter.ChannelProvider.RegisterEndBroadcast<IApplicationExecutionEventPublisher>((i_Source, i_Channel) => ended = true);

            using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(adapter))
            {
                // The handler throws after its delay; Dispose still runs the end callback and does
                // not rethrow, since the assertion is reached.
                channel.Subscribe<string>("broken", async i_Task => { await Task.Delay(50); throw new InvalidOperationException("broken"); });
                channel.Publish(adapter, "event".AsTask());
            }

            Assert.True(ended);
        }

        [Fact]
        public async Task PublishAsync_WithoutOtherSubscribers_YieldsNull()
        {
            var host = new Publisher();
            using (var channel = new GlobalEventChannel<IApplicationStatePublisher>(host))
            {
                IList<INode> nodes = new List<INode>();
                // No subscribers at all: null.
                Assert.Null(await channel.PublishAsync(host, nodes.AsTask()));

                // A subscription by the publisher itself does not count, so the result is still
                // null.
                channel.Subscribe<IList<INode>>(host, i_Task => Task.CompletedTask);
                Assert.Null(await channel.PublishAsync(host, nodes.AsTask()));
            }
        }

        [Fact]
        public async Task PublishAsync_AThrowingHandler_FaultsItsOwnTaskOnly()
        {
            var adapter = new Publisher();
            var delivered = false;
            using (var channel = new EventChannel<IApplicationExecutionEventPublisher>(adapter))
            {
                // Throws before returning a task; the next handler still runs, and only this
                // handler's task is faulted.
                channel.Subscribe<string>("broken", i_Task => throw new InvalidOperationException("broken"));
                channel.Subscribe<string>("working", i_Task => { delivered = true; return Task.CompletedTask; });

                var handlers = await channel.PublishAsync(adapter, "event".AsTask());

                Assert.True(delivered);
                var faulted = Assert.Single(handlers, i_X => i_X.IsFaulted);
                Assert.Equal("broken", faulted.Exception.GetBaseException().Message);
            }
        }

        [Fact]
        public void ExecutionResult_SavedToTheArchive_LoadsBackWithItsReports()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                Directory.CreateDirectory(folder);
                var report = Path.Combine(folder, "report.pdf");
                File.WriteAllText(report, "report");
                // The name holds a slash, which the archive cannot keep as is.
                var result = new ExecutionResult { Name = "Part_A/1", DateTime = new DateTime(2026, 12, 11, 8, 30, 5), Passed = 7, Failed = 2, Warnings = 1 };
                result.ReportFilePaths.Add(report);

                Assert.True(result.Save(Path.Combine(folder, "archive")));

                // Save made exactly one folder under the archive.
                var archived = Directory.GetDirectories(Path.Combine(folder, "archive")).Single();
                var loaded = new ExecutionResult().Load(archived);
                // The slash comes back as a hyphen.
                Assert.Equal("Part_A-1", loaded.Name);
                Assert.Equal(result.DateTime, loaded.DateTime);
                Assert.Equal(new long[] { 7, 2, 1 }, new[] { loaded.Passed, loaded.Failed, loaded.Warnings });
                // The loaded report path reads back the report's content.
                Assert.Equal("report", File.ReadAllText(loaded.ReportFilePaths.Single()));
                // A folder that is not an archived result loads as null.
                Assert.Null(new ExecutionResult().Load(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
