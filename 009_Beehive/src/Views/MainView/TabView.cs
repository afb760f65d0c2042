using Galvonia.Base;
using Honeycomb.Core.UI;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.MainView
{
    /// <summary>
    /// A tab of the main window: the backstage or an adapter's tab view.
    /// </summary>
    public class TabView : SimpleModelBase, INavigationItemViewModel
    {
        /// <summary>
        /// The tab's name (the adapter view's TabName).
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Whether the other tabs hide while this one shows.
        /// </summary>
        public bool ShouldHideOtherNavigationItems { get; set; }

        /// <summary>
        /// The name shown.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whether the tab is hidden (until the user logs in).
        /// </summary>
        public bool IsHidden
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The view the tab shows.
        /// </summary>
        public ITabView View
        {
            get { return Get<ITabView>(); }
            set { Set(value); }
        }
    }
}
