namespace Garrolor.Help.View.Enums
{
    /// <summary>
    /// Control that shows HTML help
    /// </summary>
    public enum HtmlHostType { WebBrowserControl }
}
