/*
 * Generic base for tree models: it holds a current node that is set once and a child collection
 * sorted by name in ascending order. A dispatcher helper is resolved lazily from the IoC container
 * and cached in a static field. Because the field is static on a generic class, each closed
 * generic type keeps its own copy.
 */
using Beehive.Models;
using Beehive.Models.SortableCollectionComponent;
using Galvonia;
using Galvonia.Infrastructure.Logger;
using Galvonia.Threading.Dispatcher;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public abstract class ObservableHierarchy<T, TSub> : SuperSimpleModelBase
                          where T : INode
    {
        #region Data

        public T Current { get; private set; }
        public SortableObservableCollection<TSub> Children { get; private set; }
        private static IDispatcherHelper _dispatcher;
        #endregion Data
        #region Construct

        protected static IDispatcherHelper Dispatcher
        {
            get
            {
                if (_dispatcher != null)
                {
                    return _dispatcher;
                }
                // If resolution throws, a DispatcherHelper with a DummyLogger is cached instead,
                // so later reads never retry the container.
                try
                {
                    _dispatcher = IoC.Current.Container.GetInstance<IDispatcherHelper>();

                }
                catch 
                {
                    _dispatcher = new DispatcherHelper(new DummyLogger());
                }

                return _dispatcher;
            }            
        }

        protected ObservableHierarchy(T i_Current)
        {
            Current  = i_Current;
            // The sort key comes from nameof, so renaming INode.Name updates it too.
            Children = new SortableObservableCollection<TSub>
            {
                SortDescription = new SortDescription
                {
                    Direction = SortDirection.Ascending, PropertyName = nameof(INode.Name)
                }
            };
        }

        #endregion Construct
    }
}
