using Galvonia.Interfaces;

namespace Galvonia.Base
{
    /// <summary>
    /// A view model that its view loads and unloads, and that can be busy.
    /// </summary>
    public class DynamicStatusViewModelBase : DynamicViewModelBase, IViewStatusAware
    {
        /// <summary>
        /// Whether the view model is busy.
        /// </summary>
        public bool IsBusy
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Called when the view loads.
        /// </summary>
        public virtual void Load()
        {
        }

        /// <summary>
        /// Called when the view unloads.
        /// </summary>
        public virtual void UnLoad()
        {
        }
    }
}
