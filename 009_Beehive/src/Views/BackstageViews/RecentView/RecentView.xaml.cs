using System;
using Galvonia.Base;

namespace Beehive.Views.BackstageViews.RecentView
{
    /// <summary>
    /// The measurement routines and playlists executed last.
    /// </summary>
    public partial class RecentView : ViewBase
    {
        public RecentView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(RecentViewModel);
        }
    }
}
