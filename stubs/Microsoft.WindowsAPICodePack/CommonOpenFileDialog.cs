// Stand-in for the Windows API Code Pack's common file dialog (Microsoft.WindowsAPICodePack.Dialogs), which no
// package registry serves. Only what this tree calls: the folder picker, handed on to Windows Forms'
// FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// The result of a common file dialog.
    /// </summary>
    public enum CommonFileDialogResult
    {
        Ok = 1,
        Cancel = 2
    }

    /// <summary>
    /// The open dialog, as a folder picker.
    /// </summary>
    public class CommonOpenFileDialog
    {
        /// <summary>
        /// The dialog's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Picks a folder instead of a file (the only use this stand-in has).
        /// </summary>
        public bool IsFolderPicker { get; set; }

        /// <summary>
        /// The folder the dialog opens in.
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// The folder that was picked.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Shows the dialog and waits for the user.
        /// </summary>
        public CommonFileDialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return CommonFileDialogResult.Cancel;
                }

                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
