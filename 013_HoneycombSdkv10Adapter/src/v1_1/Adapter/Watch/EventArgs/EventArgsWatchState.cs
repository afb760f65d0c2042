namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    using System;

    public class EventArgsWatchState : EventArgsWatchBase
    {
        public EventArgsWatchState(WatchState i_WatchState, string i_Message, TimeSpan i_EstimatedDuration, bool i_IsEstimated)
        {
            WatchState = i_WatchState;
            Message = i_Message;
            EstimatedDuration = i_EstimatedDuration;
            IsEstimated = i_IsEstimated;
        }

        public WatchState WatchState { get; }
        public string Message { get; }

        /// <summary>
        /// True when the state is not reported by the machine but follows from an estimated duration.
        /// </summary>
        public bool IsEstimated { get; }
    }
}
