namespace Beehive.Views.BackstageViews.BrowserView.ViewModel
{
    /// <summary>
    /// A view model whose selected nodes can be executed.
    /// </summary>
    public interface IExecuteViewModel
    {
    }
}
