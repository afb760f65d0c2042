/*
 * Two-value enum distinguishing a loaded state from an unloaded one.
 */
namespace Galvonia.Base
{
    public enum States
    {
        Loaded,
        Unloaded
    };
}
