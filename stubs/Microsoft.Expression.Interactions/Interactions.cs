// Stand-in for Microsoft.Expression.Interactions (Expression Blend SDK), which no package registry serves.
// Only what this tree calls: the data trigger and the action that moves to a visual state.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Core")]

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// Invokes its actions whenever the value of its Binding changes.
    /// </summary>
    public class PropertyChangedTrigger : System.Windows.Interactivity.TriggerBase
    {
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
            "Binding", typeof(object), typeof(PropertyChangedTrigger),
            new PropertyMetadata((i_d, i_e) => ((PropertyChangedTrigger)i_d).EvaluateBindingChange()));

        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        protected virtual void EvaluateBindingChange()
        {
            InvokeActions(Binding);
        }
    }

    /// <summary>
    /// Invokes its actions when the value of its Binding equals Value: when either changes, and each time the element
    /// it is attached to has loaded, so that the value already there when the element loads is applied.
    /// </summary>
    public class DataTrigger : PropertyChangedTrigger
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(DataTrigger),
            new PropertyMetadata((i_d, i_e) => ((DataTrigger)i_d).EvaluateBindingChange()));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject is FrameworkElement element)
            {
                element.Loaded += (i_sender, i_e) => EvaluateBindingChange();
            }
        }

        protected override void EvaluateBindingChange()
        {
            if (AssociatedObject != null && Binding != null && Equals(Binding.ToString(), Value?.ToString()))
            {
                InvokeActions(Binding);
            }
        }
    }

    /// <summary>
    /// Moves the element that holds the visual state groups to the state StateName.
    /// </summary>
    public class GoToStateAction : TriggerAction<FrameworkElement>
    {
        public string StateName { get; set; }

        protected override void Invoke(object i_parameter)
        {
            FrameworkElement target = AssociatedObject;
            if (target != null && VisualStateManager.GetVisualStateGroups(target).Count == 0)
            {
                target = (target as ContentControl)?.Content as FrameworkElement ?? target;
            }

            if (target != null)
            {
                VisualStateManager.GoToElementState(target, StateName, true);
            }
        }
    }
}
