using System.Windows.Controls;

namespace Galvonia.NavigationBar
{
    /// <summary>
    /// The pane at the side of the main window that holds the navigation items.
    /// </summary>
    public class NavigationPane : ItemsControl
    {
    }
}
