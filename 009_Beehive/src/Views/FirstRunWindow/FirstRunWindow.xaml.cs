/*
 * Code-behind for the first-run window: it builds the XAML content and names
 * FirstRunWindowViewModel as its view model type through the GetViewModelType override.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Beehive.Models;
using Beehive.Properties;
using Beehive.ViewModels.BackstageViewModels;
using Beehive.ViewModels.Dialogs;
using Beehive.Views.BackstageViews.AdaptersView;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using Beehive.Views.FirstRunWindow.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Commands.Interfaces;
using Galvonia.Services.Services;
using Galvonia.ThemeChanger;
using Beehive.Services;
using Microsoft.WindowsAPICodePack.Dialogs;
using Beehive.Controls;

namespace Beehive.Views.FirstRunWindow
{
    public partial class FirstRunWindow
    {
        /// <summary>
        /// Passes false to the base constructor; that flag's effect lies in the base class.
        /// </summary>
        public FirstRunWindow() : base(false)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns only the type; no view model instance is created here.
        /// </summary>
        protected override Type GetViewModelType()
        {
            return typeof(FirstRunWindowViewModel);
        }
    }
}
