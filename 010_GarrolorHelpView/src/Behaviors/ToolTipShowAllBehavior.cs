/*
 * Opens the help popup of every control in the window that a user can actually see, so all help
 * tooltips show at once when the trigger fires. Invoke collects the popups from the window's
 * visual tree and filters them through IsUserVisible. IsUserVisible hit-tests the centre of each
 * popup's target through ClickTestPoint. Inside a scroll viewer, IsFullyVisible's 75 percent rule
 * decides instead. Popups that allow only one are deduplicated by title plus body, and each
 * visible popup gets the assembly name of its enclosing user control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using Galvonia;
using Galvonia.Helpers;
using Garrolor.Help.View.Helpers;
using Garrolor.Help.View.Views.HelpView;
using Garrolor.Help.PopupControl;

namespace Garrolor.Help.View.Behaviors
{
    /// <summary>
    /// Trigger action whose Invoke runs on each firing; both fields are rebuilt there, so no state
    /// carries over between firings.
    /// </summary>
    public class ToolTipShowAllBehavior : TargetedTriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Keyed by Title concatenated with Body; the first visible popup with a given key is the
        /// one opened.
        /// </summary>
        private Dictionary<string, HelpPopupControl> _AllowOnlyOneList;
        private List<HelpPopupControl> _PopupItems;

        protected override void Invoke(object i_Parameter)
        {
            Window root = Window.GetWindow(AssociatedObject);
            _PopupItems = root.FindVisualChildren<HelpPopupControl>().ToList();
            _AllowOnlyOneList = new Dictionary<string, HelpPopupControl>();

            // IsUserVisible restyles the background of every popup whose target is visible, even
            // one it then rejects.
            foreach (HelpPopupControl popup in _PopupItems
                .Where(popup => IsUserVisible(popup.PlacementTarget as FrameworkElement, root, popup)))
            {
                // Equality test not implemented for HelpPopupControl. Compare based on unique help, i.e. Title + Body
                if (popup.AllowOnlyOne && !_AllowOnlyOneList.ContainsKey(popup.Title + popup.Body))
                {
                    // A later visible popup with the same Title and Body stays closed, but still
                    // gets its assembly name below.
                    popup.IsOpen = true;
                    _AllowOnlyOneList.Add(popup.Title + popup.Body, popup);
                }
                else if (!popup.AllowOnlyOne)
                {
                    popup.IsOpen = true;
                }

                // Set assembly name...
                DependencyObject placementtagetelement = popup.PlacementTarget;
                if (placementtagetelement != null)
                {
                    // Uses the assembly of the target's nearest UserControl ancestor; without one,
                    // HelpAssemblyName is left unchanged.
                    var assemblyname = placementtagetelement.TryFindParent<UserControl>()?.GetType().Assembly.GetName();
                    if (assemblyname != null)
                    {
                        popup.HelpAssemblyName = assemblyname.Name;
                    }
                }
            }

            IoC.Current.Container.GetInstance<Galvonia.Threading.Mediator.IMediator>();
        }

        private bool IsUserVisible(FrameworkElement i_Element, FrameworkElement i_Container, HelpPopupControl i_Popup)
        {
            if (i_Element == null || !i_Element.IsVisible) return false;

            i_Popup.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#5E000000"));
            // Tests the target's origin shifted by the popup offsets first, then retries at the
            // bare origin, so passing at either position is enough.
            Point pointRelativeToAncestor = i_Element.TransformToAncestor(i_Container).Transform(new Point(0, 0));
            pointRelativeToAncestor.X += i_Popup.OffsetHorizontal;
            pointRelativeToAncestor.Y += i_Popup.OffsetVertical;
            if (!ClickTestPoint(i_Element, i_Container, i_Popup, pointRelativeToAncestor))
            {
                pointRelativeToAncestor = i_Element.TransformToAncestor(i_Container).Transform(new Point(0, 0));
                if (!ClickTestPoint(i_Element, i_Container, i_Popup, pointRelativeToAncestor)) return false;
            }

            // The target's whole rectangle must also lie inside the window's area, so a partly
            // clipped target is rejected.
            Rect bounds = i_Element.TransformToAncestor(i_Container).TransformBounds(new Rect(0.0, 0.0, i_Element.ActualWidth, i_Element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, i_Container.ActualWidth, i_Container.ActualHeight);
            return rect.Contains(bounds);
        }

        private static bool ClickTestPoint(FrameworkElement i_Element, FrameworkElement i_Container, HelpPopupControl i_Popup, Point i_RelativePoint)
        {
            // Hit-tests the target's centre: for example, origin (100,50) and size 40x20 tests
            // (120,60).
            Point middlePoint = new Point(i_RelativePoint.X + i_Element.ActualWidth / 2, i_RelativePoint.Y + i_Element.ActualHeight / 2);
            FrameworkElement testElement = i_Container.InputHitTest(middlePoint) as FrameworkElement;
            FrameworkElement testDestinationElement = testElement;
            // A hit on a ScrollViewer itself counts as not visible.
            if (testElement is ScrollViewer) return false;

            if (!Equals(testElement, i_Element)) testDestinationElement = testElement.FindVisualParent(i_Element);

            if (!i_Element.Equals(testDestinationElement))
            {
                // When the hit element lies inside the target's enclosing scroll viewer, the 75
                // percent rule decides instead of an exact hit.
                ScrollViewer parentScrollViewer = FindAncestor<ScrollViewer>(i_Element);
                if (parentScrollViewer != null && parentScrollViewer.FindChild(testElement) != null)
                {
                    return IsFullyVisible(i_Element, parentScrollViewer);
                }

                // Otherwise FindChild must find the hit element under the target for the point to
                // count.
                testDestinationElement = i_Element.FindChild(testElement);
                if (!i_Element.Equals(testDestinationElement)) return false;
            }

            return true;
        }

        private static bool IsFullyVisible(FrameworkElement i_Child, FrameworkElement i_ScrollViewer)
        {
            Rect childBounds = i_Child.TransformToAncestor(i_ScrollViewer).TransformBounds(new Rect(new Point(0, 0), i_Child.RenderSize));
            // Shrinks the viewer by 0.75 of the child's height at top and bottom; for example,
            // viewer 200 high and child 40 gives a band from y 30 to 170, so roughly 30 of the
            // child's 40 pixels must show.
            Rect scrollViewerBounds = new Rect(new Point(0, childBounds.Height * 0.75), i_ScrollViewer.RenderSize);
            scrollViewerBounds.Height -= childBounds.Height * 2 * 0.75;	//Item must be 75% visible
            return scrollViewerBounds.IntersectsWith(childBounds);
        }

        private static T FindAncestor<T>(DependencyObject i_DependencyObject) where T : class
        {
            // Starts at the parent, so the element itself never matches; returns null when the
            // root is reached without a match.
            DependencyObject target = i_DependencyObject;
            do
            {
                target = System.Windows.Media.VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }
    }
}
