using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Beehive.Properties;
using Beehive.Views.MainView.Services;
using Galvonia.Base;
using Galvonia.Commands;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Beehive.Views.LoginView
{
    /// <summary>
    /// Signs the user in through the adapters that require a login, letting go of the current login once the new one is in.
    /// </summary>
    public class ChangeLoginViewModel : DynamicStatusViewModelBase
    {
        private readonly IHoneycombContainer _container;

        /// <summary>
        /// The user name to sign in with.
        /// </summary>
        public string UserName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Why the last sign-in failed; empty when it did not.
        /// </summary>
        public string ErrorMessage
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The login options views of the adapters.
        /// </summary>
        public IEnumerable<ILoginOptionsView> LoginOptionsViews => LoginService.Logins.Where(i_X => i_X.Views != null).SelectMany(i_X => i_X.Views);

        /// <summary>
        /// Signs in with the password of the password box it is given.
        /// </summary>
        public RelayCommand<object> LoginCommand { get; }

        public ChangeLoginViewModel()
        {
        }

        public ChangeLoginViewModel(IHoneycombContainer i_Container)
        {
            _container = i_Container;
            LoginCommand = new RelayCommand<object>(OnLogin, i_PasswordBox => !IsBusy);
        }

        private async void OnLogin(object i_PasswordBox)
        {
            IsBusy = true;
            try
            {
                // The current login is let go only once the new one is in: a failed change keeps it. (Without a password
                // box, WPF's PasswordBox is not named.)
                string password = i_PasswordBox == null ? null : PasswordOf(i_PasswordBox);
                var tokens = new List<ISecurityToken>();
                foreach (var login in LoginService.Logins)
                {
                    tokens.Add(await login.AdapterSecurity.Authenticate(UserName, password));
                }

                bool isChanged = tokens.Any(i_X => i_X != null);
                if (isChanged)
                {
                    await LoginService.ChangeLogin(_container);
                    for (int i = 0; i < tokens.Count; i++)
                    {
                        LoginService.Logins[i].SecurityToken = tokens[i];
                        if (tokens[i] != null)
                        {
                            _container.SecurityTokens.Add(tokens[i]);
                        }
                    }
                }

                ErrorMessage = isChanged ? string.Empty : Resources.LoginView_LoginError;
                if (isChanged)
                {
                    Mediator.TriggerColleagues(Core.MediatorMessages.LoggedIn, true);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The password of the password box (a WPF control, named only here).
        /// </summary>
        private static string PasswordOf(object i_PasswordBox)
        {
            return (i_PasswordBox as PasswordBox)?.Password;
        }
    }
}
