/*
 * Extension helpers that walk WPF element trees: upward to a given ancestor or to the nearest
 * ancestor of a type, and downward to a given descendant. Each walk returns null when it runs out
 * of tree.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Garrolor.Help.View.Helpers
{
    public static class WpfHelpers
    {
        /// <summary>
        /// Climbs visual parents one at a time until a parent is i_FindTarget itself; the sender
        /// never matches, and reaching the root gives null.
        /// </summary>
        public static FrameworkElement FindVisualParent(this DependencyObject i_Sender, FrameworkElement i_FindTarget)
        {
            if (i_Sender == null)
            {
                return null;
            }

            if (VisualTreeHelper.GetParent(i_Sender) == null)
            {
                return null;
            }

            if (VisualTreeHelper.GetParent(i_Sender) == i_FindTarget)
            {
                return VisualTreeHelper.GetParent(i_Sender) as FrameworkElement;
            }

            return FindVisualParent(VisualTreeHelper.GetParent(i_Sender), i_FindTarget);
        }

        /// <summary>
        /// Depth-first search of i_Parent's visual descendants for i_Element, which is the extended
        /// object; returns that same element if found, else null, including when i_Parent is null.
        /// </summary>
        public static FrameworkElement FindChild(this FrameworkElement i_Element, FrameworkElement i_Parent)
        {
            if (i_Parent != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(i_Parent); i++)
                {
                    var element = VisualTreeHelper.GetChild(i_Parent, i);

                    if (element is FrameworkElement && element.Equals(i_Element))
                    {
                        return element as FrameworkElement;
                    }

                    if (VisualTreeHelper.GetChildrenCount(element) > 0)
                    {
                        var findChild = FindChild(i_Element, element as FrameworkElement);
                        if (findChild != null)
                            return findChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the logical parent, then the visual one: a content element uses
        /// ContentOperations.GetParent, then FrameworkContentElement.Parent; any other object uses
        /// FrameworkElement.Parent, then VisualTreeHelper.GetParent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null) return null;

            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                var fce = contentElement as FrameworkContentElement;
                return fce?.Parent;
            }

            var frameworkElement = child as FrameworkElement;

            var dependencyObject = frameworkElement?.Parent;
            if (dependencyObject != null)
                return dependencyObject;

            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, never the child itself, by repeating
        /// GetParentObject; from a TextBlock in a Button in a Grid, TryFindParent&lt;Grid&gt; skips
        /// the Button and returns the Grid.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            var parentObject = child.GetParentObject();

            if (parentObject == null)
                return null;

            if (parentObject is T parent)
                return parent;
            else
            {
                return parentObject.TryFindParent<T>();
            }
        }
    }
}
