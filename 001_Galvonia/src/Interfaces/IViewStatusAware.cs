/*
 * Contract with paired Load and UnLoad methods for implementers to handle.
 */
namespace Galvonia.Interfaces
{
    public interface IViewStatusAware
    {
        void Load();
        void UnLoad();
    }
}
