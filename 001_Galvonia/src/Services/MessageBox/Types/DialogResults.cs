namespace Galvonia.Services.MessageBox.Types
{
    /// <summary>
    /// The button the user chose in a message box (the numbers of <see cref="System.Windows.MessageBoxResult"/>).
    /// </summary>
    public enum DialogResults
    {
        /// <summary>
        /// OK.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// Yes.
        /// </summary>
        Yes = 6,

        /// <summary>
        /// No.
        /// </summary>
        No = 7
    }
}
