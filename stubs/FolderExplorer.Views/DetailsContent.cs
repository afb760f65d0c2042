// Stand-in for the details view of an outside adapter (FolderExplorer): shows the paths of the selected nodes.
using System.Windows;
using System.Windows.Controls;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace FolderExplorer.Views
{
    /// <summary>
    /// The content of the FolderExplorer's details view: the text of its view's Details property.
    /// </summary>
    public class DetailsContent : TextBlock, IView
    {
        /// <summary>
        /// Shows the Details of <paramref name="i_View"/>.
        /// </summary>
        public DetailsContent(object i_View)
        {
            TextWrapping = TextWrapping.Wrap;
            DataContext = i_View;
            SetBinding(TextProperty, "Details");
        }
    }
}
