/*
 * Pairs an event Type filter with the instrumentation key that receives those events.
 */
namespace Galvonia.Updater.Services.Analytics
{
    public class AnalyticInstrumentationConfig
    {
        public string Type { get; set; }
        public string InstrumentationKey { get; set; }
    }
}
