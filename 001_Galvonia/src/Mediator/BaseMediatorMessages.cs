namespace Galvonia.Mediator
{
    public enum BaseMediatorMessages
    {
        OnVisualStateChange,
    }
}
