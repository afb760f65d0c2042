using System;
using System.Windows.Input;

namespace Galvonia.Commands
{
    /// <summary>
    /// A command that relays its work to delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a command that runs <paramref name="i_execute"/> when <paramref name="i_canExecute"/> allows it (always, without one).
        /// </summary>
        public RelayCommand(Action i_execute, Func<bool> i_canExecute = null)
        {
            _execute = i_execute ?? throw new ArgumentNullException(nameof(i_execute));
            _canExecute = i_canExecute;
        }

        #endregion

        #region ICommand

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc />
        public bool CanExecute(object i_parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <inheritdoc />
        public void Execute(object i_parameter)
        {
            if (CanExecute(i_parameter))
            {
                _execute();
            }
        }

        #endregion

        /// <summary>
        /// Tells the bound controls to ask <see cref="CanExecute"/> again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A command with a parameter that relays its work to delegates.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a command that runs <paramref name="i_execute"/> when <paramref name="i_canExecute"/> allows it (always, without one).
        /// </summary>
        public RelayCommand(Action<T> i_execute, Func<T, bool> i_canExecute = null)
        {
            _execute = i_execute ?? throw new ArgumentNullException(nameof(i_execute));
            _canExecute = i_canExecute;
        }

        #endregion

        #region ICommand

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc />
        public bool CanExecute(object i_parameter)
        {
            return _canExecute == null || _canExecute(Cast(i_parameter));
        }

        /// <inheritdoc />
        public void Execute(object i_parameter)
        {
            if (CanExecute(i_parameter))
            {
                _execute(Cast(i_parameter));
            }
        }

        #endregion

        /// <summary>
        /// Tells the bound controls to ask <see cref="CanExecute"/> again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Cast(object i_parameter)
        {
            return i_parameter == null ? default(T) : (T)i_parameter;
        }
    }
}
