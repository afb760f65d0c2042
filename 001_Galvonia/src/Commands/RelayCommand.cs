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
        private EventHandler _canExecuteChanged;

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

        /// <summary>
        /// Raised when the can-execute may have changed: when <see cref="RaiseCanExecuteChanged"/> is called, and whenever
        /// WPF suggests asking commands again (<see cref="CommandRequery"/>).
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                CommandRequery.Hook(value, true);
            }
            remove
            {
                _canExecuteChanged -= value;
                CommandRequery.Hook(value, false);
            }
        }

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
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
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
        private EventHandler _canExecuteChanged;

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

        /// <summary>
        /// Raised when the can-execute may have changed: when <see cref="RaiseCanExecuteChanged"/> is called, and whenever
        /// WPF suggests asking commands again (<see cref="CommandRequery"/>).
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                CommandRequery.Hook(value, true);
            }
            remove
            {
                _canExecuteChanged -= value;
                CommandRequery.Hook(value, false);
            }
        }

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
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Cast(object i_parameter)
        {
            return i_parameter == null ? default(T) : (T)i_parameter;
        }
    }

    /// <summary>
    /// Hands the listeners of a command's can-execute on to WPF's CommandManager, which asks commands again after input,
    /// focus changes and <c>CommandManager.InvalidateRequerySuggested</c>. Where PresentationCore does not load, a command
    /// is asked again only when it raises its event.
    /// </summary>
    internal static class CommandRequery
    {
        private static bool _isUnavailable;

        /// <summary>
        /// Adds (or removes) a listener to the CommandManager's requery suggestions.
        /// </summary>
        internal static void Hook(EventHandler i_handler, bool i_add)
        {
            if (_isUnavailable)
            {
                return;
            }

            try
            {
                if (i_add)
                {
                    Add(i_handler);
                }
                else
                {
                    Remove(i_handler);
                }
            }
            catch (Exception)
            {
                // PresentationCore does not load here.
                _isUnavailable = true;
            }
        }

        private static void Add(EventHandler i_handler)
        {
            CommandManager.RequerySuggested += i_handler;
        }

        private static void Remove(EventHandler i_handler)
        {
            CommandManager.RequerySuggested -= i_handler;
        }
    }
}
