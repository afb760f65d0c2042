using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using Galvonia.Base;

namespace Galvonia.Updater.Views.UpdatesView
{
    /// <summary>
    /// Interaction logic for UpdatesView.xaml
    /// </summary>
    public partial class UpdatesView : ViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatesView"/> class.
        /// </summary>
        public UpdatesView()
        {
            // Builds the elements declared in UpdatesView.xaml. Named elements stay null until
            // this call, so it must come before any code that uses them.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the type that this view model should associate with.
        /// </summary>
        /// <returns>The type that this view model should associate with.</returns>
        protected override System.Type GetViewModelType()
        {
            return typeof(UpdatesViewModel);
        }
    }
}
