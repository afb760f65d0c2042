namespace Galvonia.Services.MessageBox.Types
{
    /// <summary>
    /// The icon of a message box (the numbers of <see cref="System.Windows.MessageBoxImage"/>).
    /// </summary>
    public enum DialogIcons
    {
        /// <summary>
        /// No icon.
        /// </summary>
        None = 0,

        /// <summary>
        /// An error.
        /// </summary>
        Error = 16,

        /// <summary>
        /// A question.
        /// </summary>
        Question = 32,

        /// <summary>
        /// A warning.
        /// </summary>
        Warning = 48
    }
}
