using System;
using System.Windows;

namespace Galvonia.Base
{
    /// <summary>
    /// A window whose DataContext is the view model that <see cref="GetViewModelType"/> names, resolved through
    /// <see cref="IoC"/>, loaded with the window and unloaded when it closes.
    /// </summary>
    public class WindowViewBase : Window
    {
        private Interfaces.Enums.States _state;

        /// <param name="i_isLazyLoading">Resolve the view model when the window loads rather than when it is created</param>
        public WindowViewBase(bool i_isLazyLoading)
        {
            var loader = new ViewModelLoader(this, GetViewModelType, i_isLazyLoading);
            Closed += (i_sender, i_e) => loader.UnLoad();
        }

        /// <summary>
        /// The state of the window; it goes to the visual state of the same name.
        /// </summary>
        public Interfaces.Enums.States State
        {
            get { return _state; }
            set
            {
                _state = value;
                ViewModelLoader.GoToState(Content as FrameworkElement, value);
            }
        }

        /// <summary>
        /// The type of the view model of this window; null for none.
        /// </summary>
        protected virtual Type GetViewModelType()
        {
            return null;
        }
    }
}
