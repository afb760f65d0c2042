using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galvonia.Services.MessageBox.Models;
using Galvonia.Services.MessageBox.Types;
using Galvonia.Services.Services;

namespace Galvonia.Services.MessageBox
{
    /// <summary>
    /// Shows message boxes on the UI thread, over the given window or else the active one.
    /// The owner window is taken as an object, so that a caller's method that shows no box runs where WPF does not load.
    /// </summary>
    public class MessageBoxService
    {
        #region Public Methods

        /// <summary>
        /// Shows a message.
        /// </summary>
        public void Show(string message, string caption = null, DialogIcons icon = DialogIcons.None, object owner = null)
        {
            Show(message, caption, MessageBoxButton.OK, icon, owner);
        }

        /// <summary>
        /// Shows an error.
        /// </summary>
        public void ShowError(string message, string caption = null, DialogIcons icon = DialogIcons.Error, object owner = null)
        {
            Show(message, caption, MessageBoxButton.OK, icon, owner);
        }

        /// <summary>
        /// Shows a warning.
        /// </summary>
        public void ShowWarning(string message, string caption = null, DialogIcons icon = DialogIcons.Warning, object owner = null)
        {
            Show(message, caption, MessageBoxButton.OK, icon, owner);
        }

        /// <summary>
        /// Asks a question with Yes and No.
        /// </summary>
        public DialogResults ShowYesNo(string message, string caption = null, DialogIcons icon = DialogIcons.Question, object owner = null)
        {
            return Show(message, caption, MessageBoxButton.YesNo, icon, owner);
        }

        /// <summary>
        /// Asks a question with OK and Cancel.
        /// </summary>
        public DialogResults ShowOkCancel(string message, string caption = null, DialogIcons icon = DialogIcons.Question, object owner = null)
        {
            return Show(message, caption, MessageBoxButton.OKCancel, icon, owner);
        }

        /// <summary>
        /// Asks a question with the given buttons; the box closes only through one of them.
        /// </summary>
        /// <returns>The <see cref="CustomMessageBoxButton.Result"/> of the chosen button.</returns>
        public T ShowCustom<T>(string message, string caption, IEnumerable<CustomMessageBoxButton> buttons, object owner = null)
        {
            return WindowService.RunOnUi(() =>
            {
                CustomMessageBoxButton chosen = null;
                var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
                var window = new Window
                {
                    Title = caption ?? string.Empty,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    Owner = (Window)owner ?? WindowService.GetOwnerWindow(),
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Content = new StackPanel
                    {
                        Margin = new Thickness(12),
                        Children = { new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(0, 0, 0, 12) }, panel }
                    }
                };
                foreach (CustomMessageBoxButton button in buttons)
                {
                    var control = new Button
                    {
                        Content = button.Text,
                        IsDefault = button.IsDefault,
                        FontWeight = button.IsImportant ? FontWeights.Bold : FontWeights.Normal,
                        MinWidth = 75,
                        Padding = new Thickness(8, 2, 8, 2),
                        Margin = new Thickness(8, 0, 0, 0)
                    };
                    control.Click += (i_Sender, i_E) =>
                    {
                        chosen = button;
                        window.Close();
                    };
                    panel.Children.Add(control);
                }

                window.Closing += (i_Sender, i_E) => i_E.Cancel = chosen == null;
                window.ShowDialog();
                return (T)chosen.Result;
            });
        }

        #endregion

        #region Private Methods

        private static DialogResults Show(string message, string caption, MessageBoxButton buttons, DialogIcons icon, object owner)
        {
            return WindowService.RunOnUi(() =>
            {
                owner = owner ?? WindowService.GetOwnerWindow();
                MessageBoxResult result = owner == null
                    ? System.Windows.MessageBox.Show(message, caption ?? string.Empty, buttons, (MessageBoxImage)icon)
                    : System.Windows.MessageBox.Show((Window)owner, message, caption ?? string.Empty, buttons, (MessageBoxImage)icon);
                return (DialogResults)result;
            });
        }

        #endregion
    }
}
