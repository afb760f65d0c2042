using System;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using NLog;

namespace Beehive.Services
{
    /// <summary>
    /// Reports how the program is used to Application Insights. Without an instrumentation key (in
    /// ApplicationInsights.config beside the program) the client sends nothing.
    /// </summary>
    public static class AnalyticsService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The client that tracks the events.
        /// </summary>
        public static TelemetryClient Client { get; } = new TelemetryClient(TelemetryConfiguration.CreateDefault());

        /// <summary>
        /// Runs the tracking in the background; what goes wrong in it is logged, not thrown.
        /// </summary>
        public static Task TrackAsync(Func<Task> i_Track)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await i_Track();
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            });
        }
    }
}
