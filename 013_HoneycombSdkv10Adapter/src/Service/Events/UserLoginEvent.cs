namespace Honeycomb.Sdk.v1_0.Adapter.Service.Events
{
    /// <summary>
    /// Records the begin and the end of a user's session.
    /// </summary>
    public abstract class UserLoginEvent : AssetEventBase
    {
        public abstract void Begin(string i_ApplicationName);
        public abstract void End();
    }
}
