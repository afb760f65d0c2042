using Galvonia.Base;

namespace Beehive.Views.LoginView
{
    /// <summary>
    /// The sign-in of the main window.
    /// </summary>
    public partial class LoginView : ViewBase
    {
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
