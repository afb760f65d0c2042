namespace Galvonia.Services.MessageBox.Models
{
    /// <summary>
    /// A button of a message box shown by <see cref="MessageBoxService.ShowCustom{T}"/>.
    /// </summary>
    public class CustomMessageBoxButton
    {
        /// <summary>
        /// Text of the button.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// What the message box returns when the user chooses the button.
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// Whether the Enter key chooses the button.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Whether the button is shown in bold.
        /// </summary>
        public bool IsImportant { get; set; }
    }
}
