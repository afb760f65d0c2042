namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    using System;

    public class EventArgsWatchBase : EventArgs
    {
        /// <summary>
        /// When the event happened.
        /// </summary>
        public DateTime DateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// How long the reported activity is expected to last.
        /// </summary>
        public TimeSpan EstimatedDuration { get; set; }
    }
}
