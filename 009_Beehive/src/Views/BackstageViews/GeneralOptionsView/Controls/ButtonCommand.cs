using System;
using System.Windows.Input;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Controls
{
    /// <summary>
    /// This is a generic command class that can be bound to button controls
    /// </summary>
    /// <typeparam name="T">Generic type</typeparam>
    public class ButtonCommand<T> : ICommand 
    {
        private readonly Action<T> _executeAction;
        private readonly Func<T, bool> _canExecute;

        /// <summary>
        /// Determines whether can execute button command
        /// </summary>
        /// <param name="i_Parameter">The parameter</param>
        public bool CanExecute(object i_Parameter)
        {
            // The parameter is cast to T. A mismatched type throws InvalidCastException, and null
            // with a value-type T throws NullReferenceException.
            return _canExecute((T) i_Parameter);
        }

       /// <summary>
       /// Execute button command
       /// </summary>
        public void Execute(object i_Parameter)
        {
            // Execute checks the predicate again, so direct calls also obey it.
            if (CanExecute(i_Parameter))
            {
                _executeAction((T)i_Parameter);
            }
        }

        /// <summary>
        /// Raise can execute changed
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Nothing raises this automatically. Call it whenever the inputs of the predicate
            // change.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when some event happens in parameters of can execute or in can execute return.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Initializes a new instance of ButtonCommand
        /// </summary>
        /// <param name="i_ExecuteAction">the action</param>
        /// <param name="i_CanExecute">the function</param>
        public ButtonCommand(Action<T> i_ExecuteAction, Func<T, bool> i_CanExecute)
        {
            _executeAction = i_ExecuteAction;
            // Both delegates are stored as given, so a null one fails only when it is invoked.
            _canExecute = i_CanExecute;
        }
    }
}
