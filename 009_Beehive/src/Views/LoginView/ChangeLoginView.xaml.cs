/*
 * Code-behind for the change-login view that tells the ViewBase base class to use
 * ChangeLoginViewModel. Outside the designer it listens for the mediator's "SetPassword" message.
 */
using System.Windows;
using System.Windows.Controls;

using Galvonia;
using Galvonia.Threading.Mediator;

using Honeycomb.Shared;


using Galvonia.Base;
using ViewBase = Galvonia.Base.ViewBase;

namespace Beehive.Views.LoginView
{
    /// <summary>
    /// Interaction logic for ChangeLoginView.xaml
    /// </summary>
    public partial class ChangeLoginView : ViewBase
    {
        #region Constructor

        public ChangeLoginView()
        {
            InitializeComponent();

            // The designer has no IoC container, so the mediator lookup happens only at run time.
            if (!DynamicViewModelBase.IsInDesignModeStatic)
            {
                // The payload is cast to string and passed through Decrypt before it fills the
                // PasswordBox.
                IoC.Current.Container.GetInstance<IMediator>().Register<string>("SetPassword", i_Password => { txtPassword.Password = (i_Password as string).Decrypt(); });
            }
        }
        #endregion

        protected override System.Type GetViewModelType()
        {
            return typeof(ChangeLoginViewModel);
        }
    }
}
