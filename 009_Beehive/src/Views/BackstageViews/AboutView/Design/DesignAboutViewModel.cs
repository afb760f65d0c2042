/*
 * Designer view model: it uses the empty base constructor and sets a fixed version so the About
 * layout has data to render.
 */
using System;

namespace Beehive.Views.BackstageViews.AboutView.Design
{
    public class DesignAboutViewModel : AboutViewModel
    {

        #region Constructors

        public DesignAboutViewModel()
        {
            Version = new Version("1.0.2.0");
        }

        #endregion

    }
}
