using System.Windows.Input;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.View.Embedded;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    public class EmbeddedTileItem : IEmbeddedTileItem
    {
        public string Caption { get; set; }
        public string Tooltip { get; set; }
        public string IconPathData { get; set; }
        public ICommand Command { get; set; }
        
        public bool IsChecked { get; set; }
        public string CheckedIconPathData { get; set; }
    }
}
