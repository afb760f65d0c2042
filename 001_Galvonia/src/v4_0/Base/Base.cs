using System;
using System.Windows;
using Galvonia.Base;

namespace Galvonia.v4_0.Base
{
    /// <summary>
    /// The framework's <see cref="Galvonia.Base.DynamicStatusViewModelBase"/> under its 4.0 name.
    /// </summary>
    public class DynamicStatusViewModelBase : Galvonia.Base.DynamicStatusViewModelBase
    {
    }

    /// <summary>
    /// The framework's <see cref="Galvonia.Base.SimpleModelBase"/> under its 4.0 name.
    /// </summary>
    public class SimpleModelBase : Galvonia.Base.SimpleModelBase
    {
    }

    /// <summary>
    /// The 4.0 window base: as <see cref="Galvonia.Base.WindowViewBase"/>, with a public <see cref="GetViewModelType"/>.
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
        public virtual Type GetViewModelType()
        {
            return null;
        }
    }
}
