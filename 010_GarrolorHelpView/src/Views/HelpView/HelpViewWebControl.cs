namespace Garrolor.Help.View.Views.HelpView
{
    /// <summary>
    /// The help view, showing HTML help in its web browser, under the name that hosts place it by.
    /// </summary>
    public class HelpViewWebControl : HelpView
    {
    }
}
