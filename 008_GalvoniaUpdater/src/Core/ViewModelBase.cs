using Galvonia.Base;

using Galvonia.Infrastructure.Logger;
using Galvonia.Interfaces;

using Galvonia.Threading.Dispatcher;
using Galvonia.Threading.Mediator;

using System;

namespace Galvonia.Updater.Core
{

    /// <summary>
    /// Base for updater view models; it unregisters itself from the mediator when disposed or
    /// finalized.
    /// </summary>
    public class ViewModelBase : DynamicViewModelBase, IViewStatusAware
    {
        private IMediator _mediatorService;

        public IMediator MediatorService
        {
            get
            {
                // Resolved once on first use and cached. If the container throws for any reason, a
                // standalone Mediator is used and the container is not asked again.
                if (_mediatorService == null)
                {
                    try
                    {
                        _mediatorService = IoC.Current.Container.GetInstance<IMediator>();

                    }
                    catch
                    {
                        _mediatorService = new Mediator(null, null);
                    }
                }
                return _mediatorService;
            }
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
        /// Performs normal dispose operations, including letting the garbage collector
        /// know not to bother with the Finalizer because the view model is already cleaned up.
        /// </summary>
        public virtual void Dispose()
        {
            // Clean up this object, then tell the garbage collector
            // not to bother calling the Finalizer.
            Dispose(true);
        }

        protected override void Dispose(bool i_disposing)
        {
            // Runs on both the dispose and the finalizer paths.
            MediatorService.UnRegisterInstance(this);
            if (i_disposing)
            {
                // Only on explicit dispose; a finalizer that is already running needs no
                // suppression.
                GC.SuppressFinalize(this);
            }
        }
    }
   
}
