using System;
using System.Windows;
using Galvonia.Interfaces;

namespace Galvonia.Base
{
    /// <summary>
    /// Gives a view the view model that it names: resolved through <see cref="IoC"/>, made its DataContext,
    /// loaded when the view loads and unloaded when it goes.
    /// </summary>
    internal sealed class ViewModelLoader
    {
        #region Fields

        private readonly FrameworkElement _view;
        private readonly Func<Type> _getViewModelType;
        private object _viewModel;

        #endregion

        #region Constructors

        /// <param name="i_view">The view</param>
        /// <param name="i_getViewModelType">Names the type of the view model (null for none)</param>
        /// <param name="i_isLazyLoading">Resolve the view model when the view loads rather than now</param>
        internal ViewModelLoader(FrameworkElement i_view, Func<Type> i_getViewModelType, bool i_isLazyLoading)
        {
            _view = i_view;
            _getViewModelType = i_getViewModelType;
            if (NotifyPropertyObject.IsInDesignModeStatic)
            {
                return;
            }

            _view.Loaded += (i_sender, i_e) =>
            {
                Resolve();
                (_viewModel as IViewStatusAware)?.Load();
            };
            if (!i_isLazyLoading)
            {
                Resolve();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Whether views resolve their view model when they load (the settings of the container).
        /// </summary>
        internal static bool IsLazyViewModelLoading
        {
            get { return !NotifyPropertyObject.IsInDesignModeStatic && IoC.Current.Container.GetInstance<ICoreSettings>().IsLazyViewModelLoading; }
        }

        /// <summary>
        /// Tells the view model that its view unloaded.
        /// </summary>
        internal void UnLoad()
        {
            (_viewModel as IViewStatusAware)?.UnLoad();
        }

        /// <summary>
        /// Takes the view to the visual state of the same name, defined on its content.
        /// </summary>
        internal static void GoToState(FrameworkElement i_content, Interfaces.Enums.States i_state)
        {
            if (i_content != null)
            {
                VisualStateManager.GoToElementState(i_content, i_state.ToString(), true);
            }
        }

        private void Resolve()
        {
            Type type = _viewModel == null ? _getViewModelType() : null;
            if (type != null)
            {
                _viewModel = IoC.Current.EnsureGetInstance(type, null);
                _view.DataContext = _viewModel;
            }
        }

        #endregion
    }
}
