using System.Windows;
using System.Windows.Controls;
using Galvonia.Services.Services;

namespace Galvonia.Services
{
    /// <summary>
    /// Asks the user for a line of text.
    /// </summary>
    public class InputBox
    {
        #region Properties

        /// <summary>
        /// The text the user confirmed.
        /// </summary>
        public string Response { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the box over the active window.
        /// </summary>
        /// <param name="i_Prompt">What to type.</param>
        /// <param name="i_DefaultResponse">The text the box starts with.</param>
        /// <returns>True when the user confirmed; <see cref="Response"/> then holds the text.</returns>
        public bool ShowDialog(string i_Prompt, string i_DefaultResponse)
        {
            var textBox = new TextBox { Text = i_DefaultResponse ?? string.Empty, MinWidth = 300, Margin = new Thickness(0, 8, 0, 8) };
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75 };
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(8, 0, 0, 0) };
            var window = new Window
            {
                Title = i_Prompt,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Owner = WindowService.GetOwnerWindow(),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = new StackPanel
                {
                    Margin = new Thickness(12),
                    Children =
                    {
                        new TextBlock { Text = i_Prompt },
                        textBox,
                        new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } }
                    }
                }
            };
            ok.Click += (i_Sender, i_E) => window.DialogResult = true;
            window.Loaded += (i_Sender, i_E) =>
            {
                textBox.Focus();
                textBox.SelectAll();
            };

            if (window.ShowDialog() != true)
            {
                return false;
            }

            Response = textBox.Text;
            return true;
        }

        #endregion
    }
}
