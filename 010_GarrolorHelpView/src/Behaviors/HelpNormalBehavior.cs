/*
 * Trigger action that returns help to its normal state: it searches the window holding the
 * associated element for HelpView controls and sets that view's model HelpMode to None.
 */
using System.Windows;
using System.Windows.Interactivity;

using Galvonia.Helpers;

using Garrolor.Help.View.Views.HelpView;

namespace Garrolor.Help.View.Behaviors
{
    using System.Collections.Generic;
    using System.Linq;

    public class HelpNormalBehavior : TargetedTriggerAction<FrameworkElement>
    {
        #region Public Properties

        public List<HelpView> _PopupItems { get; set; }

        #endregion

        #region Public Methods

        protected override void Invoke(object parameter)
        {
            var window = Window.GetWindow(AssociatedObject);
            _PopupItems = WpfTreeUtilities.FindVisualChildren<HelpView>(window);

            // Acts only when exactly one HelpView is found; with none or several, each help mode
            // is left as it was.
            if (_PopupItems.Count == 1)
            {
                var context = _PopupItems.FirstOrDefault()?.DataContext as HelpViewModel;
                if (context != null) context.HelpMode = HelpViewModel.ViewHelpModes.None;
            }
        }
        #endregion
    }
}
