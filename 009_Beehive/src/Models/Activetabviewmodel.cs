/*
 * Keeps the currently active home element and raises ActiveElementUpdated with that element as its
 * content. Only values that are IHomeElementContent are stored, and the event fires only when Set
 * reports a change.
 */
using Honeycomb.Sdk.v1_2.Adapter.Home;

namespace Beehive.Models
{
    public class ActiveTabViewModel : SuperSimpleModelBase, IActiveTabViewModel
    {
        #region Public Events

        public event ActiveServiceUpdatedEvent ActiveElementUpdated;

        #endregion

        #region Public Properties

        public IHomeElement ActiveElement
        {
            get => Get<IHomeElement>();
            set
            {
                // Any other value, including null, is dropped without a change or an event.
                if (value is IHomeElementContent content)
                {
                    if (Set(value))
                    {
                        ActiveElementUpdated?.Invoke(this, content);
                    }
                }
            }
        }

        #endregion
    }
}
