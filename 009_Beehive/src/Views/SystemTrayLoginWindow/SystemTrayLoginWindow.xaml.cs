/*
 * Code-behind for the system tray login window: it builds its XAML content and names
 * SystemTrayLoginWindowViewModel as its view model type.
 */
using System;
using System.Windows;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.Services;

namespace Beehive.Views.SystemTrayLoginWindow
{
    public partial class SystemTrayLoginWindow
    {
        public SystemTrayLoginWindow() : base(false)
        {
            this.InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(SystemTrayLoginWindowViewModel);
        }
    }
}
