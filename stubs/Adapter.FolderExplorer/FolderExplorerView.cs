// Stand-in for the views of an outside Honeycomb adapter (FolderExplorer): a details view that shows the paths of the
// selected nodes. Its WPF content (FolderExplorer.Views) is made when the host first shows it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_0.Adapter.View;
using Honeycomb.Sdk.v1_0.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_2.Adapter.View.Embedded;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// The views of the adapter.
    /// </summary>
    public class FolderExplorerView : IAdapterView
    {
        public string Identity => "FolderExplorerView";

        public IList<IView> Views { get; } = new List<IView> { new DetailsEmbeddedView() };
    }

    /// <summary>
    /// The view in the host's details view: the paths of the selected folders and files.
    /// </summary>
    public class DetailsEmbeddedView : IEmbeddedContentView, IValidateItems, INotifyPropertyChanged
    {
        private IView _content;
        private string _details;

        public event PropertyChangedEventHandler PropertyChanged;

        public string EmbeddedContainerViewId { get; set; } = EmbeddedContainerViewIds.DetailsView;

        public IEmbeddedContentViewButton Button { get; set; }

        public IView Content
        {
            get { return _content ?? (_content = CreateContent()); }
            set { _content = value; }
        }

        /// <summary>
        /// The paths of the selected nodes, one a line.
        /// </summary>
        public string Details
        {
            get { return _details; }
            private set
            {
                _details = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Details)));
            }
        }

        /// <summary>
        /// Shows the nodes when they are all this adapter's.
        /// </summary>
        public bool ValidateItems(IList<INode> i_Nodes)
        {
            if (!i_Nodes.All(i_X => i_X is FileSystemNode))
            {
                return false;
            }

            Details = string.Join("\n", i_Nodes.Select(i_X => i_X.UID));
            return true;
        }

        private IView CreateContent()
        {
            return new global::FolderExplorer.Views.DetailsContent(this);
        }
    }
}
