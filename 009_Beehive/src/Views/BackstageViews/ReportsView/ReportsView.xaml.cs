using System.Windows.Controls;
using Galvonia.Base;

namespace Beehive.Views.BackstageViews.ReportsView
{
    public partial class ReportsView : ViewBase
    {
        public ReportsView()
        {
            InitializeComponent();
        }

        protected override System.Type GetViewModelType()
        {
            return typeof(ReportsViewModel);
        }
    }
}
