namespace Galvonia.Threading.Mediator
{
    /// <summary>
    /// How the mediator holds the target of a registered callback.
    /// </summary>
    public enum Options
    {
        /// <summary>The callback keeps its target alive until it is unregistered.</summary>
        StrongReference,

        /// <summary>The callback does not keep its target alive; it is dropped once the target is collected.</summary>
        WeakReference
    }
}
