using System;
using Galvonia.Interfaces;
using Galvonia.Threading.Mediator;

namespace Galvonia.Base
{
    /// <summary>
    /// A view model that its view loads and unloads, and that leaves the mediator when it is disposed.
    /// </summary>
    public class ViewModelBase : DynamicViewModelBase, IViewStatusAware
    {
        /// <summary>
        /// The mediator of the view model.
        /// </summary>
        public IMediator MediatorService
        {
            get { return Mediator; }
        }

        /// <summary>
        /// Provides the opportunity for a view model to perform initialization operations when the view loads.
        /// </summary>
        public virtual void Load()
        {
        }

        /// <summary>
        /// Provides the opportunity for a view model to perform cleanup operations when the view is unloaded.
        /// </summary>
        public virtual void UnLoad()
        {
        }

        /// <summary>
        /// Finalizer called when the view model is being garbage collected.
        /// </summary>
        ~ViewModelBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the view model; the garbage collector then skips its finalizer.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <inheritdoc />
        protected override void Dispose(bool i_disposing)
        {
            MediatorService.UnRegisterInstance(this);
            if (i_disposing)
            {
                GC.SuppressFinalize(this);
            }
        }
    }
}
