/*
 * Derives from BrowserViewModel without adding members and only calls the parameterless base
 * constructor.
 */
using Honeycomb.Sdk.v1_0;

namespace Beehive.Views.BackstageViews.BrowserView.Design
{
    public class DesignBrowserViewModel : BrowserViewModel
    {
        public DesignBrowserViewModel() : base()
        {
        }
    }
}
