/*
 * Makes a data trigger check its condition again once its element has loaded. On attach it
 * subscribes to the element's Loaded event. On load it replaces the binding value with a throwaway
 * object, then pulls the bound source value back.
 */
using Microsoft.Expression.Interactivity.Core;
using System.Windows;
using System.Windows.Data;


namespace Galvonia.Updater.Core
{
    public class DataTriggerOnLoad : Microsoft.Expression.Interactivity.Core.DataTrigger
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            var associatedElement = AssociatedObject as FrameworkElement;
            if (associatedElement != null)
            {
                associatedElement.Loaded += new RoutedEventHandler(AssociatedObjectLoaded);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            var associatedElement = AssociatedObject as FrameworkElement;
            if (associatedElement != null)
            {
                associatedElement.Loaded -= new RoutedEventHandler(AssociatedObjectLoaded);
            }
        }

        private void AssociatedObjectLoaded(object i_Sender, RoutedEventArgs i_E)
        {
            var bindingExpression = BindingOperations.GetBindingExpression(this, PropertyChangedTrigger.BindingProperty);

            // A new object always differs from the current value, so a change is certain.
            // UpdateTarget then restores the real bound value, which counts as a second change.
            this.SetCurrentValue(PropertyChangedTrigger.BindingProperty, new object());

            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }
        }
    }
}
