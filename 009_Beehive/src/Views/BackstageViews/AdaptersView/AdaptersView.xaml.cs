using System;
using Galvonia.Base;

namespace Beehive.Views.BackstageViews.AdaptersView
{
    /// <summary>
    /// The add-ons: the adapter packages to install, update and uninstall.
    /// </summary>
    public partial class AdaptersView : ViewBase
    {
        public AdaptersView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(AdaptersViewModel);
        }
    }
}
