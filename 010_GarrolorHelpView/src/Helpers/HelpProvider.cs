/*
 * Routes the standard Help command from any FrameworkElement to the HelpViewModel held in
 * ViewModel, which each HelpViewModel constructor overwrites with itself.
 */
using System.Windows;
using System.Windows.Input;

using Garrolor.Help.View.Interfaces;
using Garrolor.Help.View.Models;
using Garrolor.Help.View.Views.HelpView;

namespace Garrolor.Help.View.Helpers
{
    public static class HelpProvider
    {
        /// <summary>
        /// A static constructor runs only on first use of the class, so the class binding exists
        /// only once something, such as a HelpViewModel constructor, touches HelpProvider.
        /// </summary>
        static HelpProvider()
        {
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement),
                    new CommandBinding(ApplicationCommands.Help, HelpCommandExecuted, HelpCommandCanExecute));
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets ViewModel
        /// </summary>
        public static HelpViewModel ViewModel { get; set; }

        #endregion

        #region Public Methods

        private static void HelpCommandCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            if (!(sender is FrameworkElement))
            {
                return;
            }   

            args.CanExecute = ViewModel.CanExecute;
        }

        /// <summary>
        /// An empty HelpMessage, not null, is passed, so for CHM help the view model ends at the
        /// table of contents.
        /// </summary>
        private static void HelpCommandExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            ViewModel.ShowHelp(new HelpMessage());
        }

        #endregion
    }
}
