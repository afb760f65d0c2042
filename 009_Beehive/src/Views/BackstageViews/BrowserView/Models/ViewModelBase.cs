namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    using Galvonia.Base;

    /// <summary>
    /// View model base adding a page-level busy flag.
    /// </summary>
    public class ViewModelBase : DynamicStatusViewModelBase
    {
        public bool IsPageBusy
        {
            get { return Get<bool>(); }
            set { Set(value, persistChange: false); } //persistchange false because we do not want the state of this setting to be stored in the datacontext which is the base class
        }
    }
}
