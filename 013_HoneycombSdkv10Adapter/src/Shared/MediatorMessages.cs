namespace Honeycomb.Shared
{
    /// <summary>
    /// The mediator messages that adapters send to the host.
    /// </summary>
    public enum MediatorMessages
    {
        GoToTab
    }
}
