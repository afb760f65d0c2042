/*
 * Trigger action that closes every HelpPopupControl found in the visual tree of the window holding
 * the associated element.
 */
using System.Windows;
using System.Windows.Interactivity;

using Galvonia.Helpers;

using Garrolor.Help.PopupControl;

namespace Garrolor.Help.View.Behaviors
{
    /// <summary>
    /// Hide all tooltips
    /// </summary>
    public class ToolTipHideAllBehavior : TargetedTriggerAction<FrameworkElement>
    {
        #region Public Methods

        protected override void Invoke(object i_Parameter)
        {
            var window = Window.GetWindow(AssociatedObject);
            var popupItems = WpfTreeUtilities.FindVisualChildren<HelpPopupControl>(window);

            // Each popup is closed whether or not it is open, so no tooltip in that window stays
            // visible.
            foreach (var item in popupItems)
            {
                item.IsOpen = false;
            }
        }

        #endregion
    }
}
