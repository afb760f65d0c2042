namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using v1_0;
    using EventArgs;

    /// <summary>
    /// An adapter that is handed the watch events of the transmitting adapters (IHoneycombContainer.SendToReceiveWatchAdapters).
    /// </summary>
    public interface IAdapterReceiveWatch : IAdapter
    {
        void ReceiveWatch(EventArgsWatchBase i_EventArgs);
    }
}
