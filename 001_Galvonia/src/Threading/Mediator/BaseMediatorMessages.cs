/*
 * Enum of mediator message kinds, holding one visual-state-change value.
 */
namespace Galvonia.Threading.Mediator
{
    public enum BaseMediatorMessages
    {
        OnVisualStateChange,
    }
}
