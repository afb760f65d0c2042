namespace Beehive.Views.BackstageViews.BrowserView
{
    /// <summary>
    /// How the browser shows the nodes.
    /// </summary>
    public enum BrowserViewStyle
    {
        Tile,
        List,
        Card
    }
}
