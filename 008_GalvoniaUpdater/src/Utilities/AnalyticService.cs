using Galvonia.Updater.Services.Analytics;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Utilities
{
    /// <summary>
    /// The telemetry of the updater.
    /// </summary>
    public static class AnalyticService
    {
        /// <summary>
        /// The client the updater reports its events to (the console unless set).
        /// </summary>
        public static ITelemetryClient Client { get; set; } = new AnalyticTelemetryClientFacade();

        /// <summary>
        /// Whether a custom analytics file is being uploaded.
        /// </summary>
        public static bool IsRunning { get; set; }
    }
}
