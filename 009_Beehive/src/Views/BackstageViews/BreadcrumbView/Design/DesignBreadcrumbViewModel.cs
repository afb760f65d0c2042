namespace Beehive.Views.BackstageViews.BreadcrumbView.Design
{
    using Beehive.Models;
    using Beehive.Views.BackstageViews.BrowserView.Models;

    /// <summary>
    /// Represents the design data for the breadcrumb view.
    /// </summary>
    public class DesignBreadcrumbViewModel : BreadcrumbViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignBreadcrumbViewModel"/> class.
        /// </summary>
        public DesignBreadcrumbViewModel()
        {
            // Built on the parameterless base constructor, so no services or commands exist.
            // Directory B is pushed last and shows as the current location.
            this.Crumbs = new ObservableStack<TreeNode>();
            this.Crumbs.Push(new TreeNode(null, new Branch { Name = "Directory A" }, null));
            this.Crumbs.Push(new TreeNode(null, new Branch { Name = "Directory B" }, null));
        }
    }
}
