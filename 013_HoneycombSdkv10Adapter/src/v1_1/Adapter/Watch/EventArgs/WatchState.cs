namespace Honeycomb.Sdk.v1_1.Adapter.Watch.EventArgs
{
    /// <summary>
    /// The state of a watched machine; one instance for each state.
    /// </summary>
    public class WatchState
    {
        public static readonly WatchState Offline = new WatchState();
        public static readonly WatchState Online = new WatchState();
        public static readonly WatchState Idle = new WatchState();
        public static readonly WatchState Busy = new WatchState();
        public static readonly WatchState ExceptionOn = new WatchState();
        public static readonly WatchState ExceptionOff = new WatchState();

        private WatchState()
        {
        }
    }
}
