// Stand-in for System.Windows.Interactivity (Expression Blend SDK), which no package registry serves.
// Only what this tree calls: behaviours, trigger actions, triggers and the Interaction.Triggers
// attached collection that XAML fills.
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Holds the object a behaviour, trigger or action is attached to.
    /// </summary>
    public abstract class AttachedObject : Freezable
    {
        #region Properties

        /// <summary>
        /// The object this is attached to.
        /// </summary>
        protected DependencyObject AssociatedObject { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches to the given object.
        /// </summary>
        public void Attach(DependencyObject i_dependencyObject)
        {
            AssociatedObject = i_dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }

        #endregion
    }

    /// <summary>
    /// A behaviour attached to an object of type T.
    /// </summary>
    public abstract class Behavior<T> : AttachedObject where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// An action that a trigger invokes.
    /// </summary>
    public abstract class TriggerAction : AttachedObject
    {
        internal void CallInvoke(object i_parameter)
        {
            Invoke(i_parameter);
        }

        protected abstract void Invoke(object i_parameter);
    }

    /// <summary>
    /// An action that a trigger invokes on an object of type T.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// An action on a target: the object the action is attached to.
    /// </summary>
    public abstract class TargetedTriggerAction<T> : TriggerAction where T : class
    {
        protected T Target => AssociatedObject as T;
    }

    /// <summary>
    /// The actions of a trigger.
    /// </summary>
    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
    }

    /// <summary>
    /// A trigger: it invokes its actions on the object it is attached to.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObject
    {
        public TriggerActionCollection Actions { get; } = new TriggerActionCollection();

        protected void InvokeActions(object i_parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(i_parameter);
            }
        }

        protected override void OnAttached()
        {
            foreach (TriggerAction action in Actions)
            {
                action.Attach(AssociatedObject);
            }
        }
    }

    /// <summary>
    /// A trigger that invokes its actions when the object it is attached to raises the event EventName.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public EventTrigger(string i_eventName)
        {
            EventName = i_eventName;
        }

        public string EventName { get; }

        protected override void OnAttached()
        {
            base.OnAttached();
            EventInfo eventInfo = AssociatedObject.GetType().GetEvent(EventName);
            eventInfo.AddEventHandler(AssociatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)));
        }

        private void OnEvent(object i_sender, EventArgs i_args)
        {
            InvokeActions(i_args);
        }
    }

    /// <summary>
    /// The triggers of an object; each is attached to the object as it is added.
    /// </summary>
    public class TriggerCollection : FreezableCollection<TriggerBase>
    {
        internal DependencyObject Host { get; set; }

        public TriggerCollection()
        {
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (i_sender, i_args) =>
            {
                if (Host != null && i_args.NewItems != null)
                {
                    foreach (TriggerBase trigger in i_args.NewItems)
                    {
                        trigger.Attach(Host);
                    }
                }
            };
        }
    }

    /// <summary>
    /// The Interaction.Triggers attached collection.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty ShadowTriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject i_obj)
        {
            var triggers = (TriggerCollection)i_obj.GetValue(ShadowTriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection { Host = i_obj };
                i_obj.SetValue(ShadowTriggersProperty, triggers);
            }

            return triggers;
        }
    }
}
