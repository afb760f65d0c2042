using System;

namespace Garrolor.Help.View.Errors
{
    using Galvonia.UnityBootstrap;

    /// <summary>
    /// Reports the errors of the help view; the sender is the name of the help provider.
    /// </summary>
    [Unity(Type = UnityType.Interface)]
    public interface IHelpErrorHandler
    {
        event EventHandler<IHelpError> OnHelpError;
    }

    /// <summary>
    /// Reports the errors of every help view (help views and their view model are created apart, by XAML and IoC).
    /// </summary>
    public class HelpErrorHandler : IHelpErrorHandler
    {
        private static EventHandler<IHelpError> _OnHelpError;

        public event EventHandler<IHelpError> OnHelpError { add => _OnHelpError += value; remove => _OnHelpError -= value; }

        /// <summary>
        /// Reports a help error
        /// </summary>
        public static void Report(object i_Sender, IHelpError i_Error)
        {
            _OnHelpError?.Invoke(i_Sender, i_Error);
        }
    }
}
