using System;
using System.Windows;
using System.Windows.Controls;

namespace Galvonia.Base
{
    /// <summary>
    /// A view whose DataContext is the view model that <see cref="GetViewModelType"/> names, resolved through
    /// <see cref="IoC"/> (when the view loads, if the settings ask for lazy loading) and loaded and unloaded with the view.
    /// </summary>
    public class ViewBase : UserControl
    {
        private Interfaces.Enums.States _state;

        public ViewBase()
        {
            var loader = new ViewModelLoader(this, GetViewModelType, ViewModelLoader.IsLazyViewModelLoading);
            Unloaded += (i_sender, i_e) => loader.UnLoad();
        }

        /// <summary>
        /// The state of the view; the view goes to the visual state of the same name.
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
        /// The type of the view model of this view; null for none.
        /// </summary>
        protected virtual Type GetViewModelType()
        {
            return null;
        }
    }
}
