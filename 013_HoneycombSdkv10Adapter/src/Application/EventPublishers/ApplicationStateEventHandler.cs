namespace Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers
{
    using System;

    /// <summary>
    /// The actions to take when an application state broadcast begins and ends.
    /// </summary>
    public class ApplicationStateEventHandler<T>
    {
        /// <summary>
        /// Called with the state when the broadcast begins.
        /// </summary>
        public Action<T> OnBeginBroadcast { get; set; }

        /// <summary>
        /// Called with the state when the broadcast ends.
        /// </summary>
        public Action<T> OnEndBroadcast { get; set; }
    }
}
