using System.Windows;

namespace Galvonia.Updater.Views.TerminateHostAppWindow
{
    /// <summary>
    /// Shown while the program that is updated closes.
    /// </summary>
    public partial class TerminateHostAppWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TerminateHostAppWindow"/> class.
        /// </summary>
        public TerminateHostAppWindow()
        {
            InitializeComponent();
        }
    }
}
