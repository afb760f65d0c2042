using Microsoft.WindowsAPICodePack.Dialogs;
using Beehive.Properties;

namespace Beehive.Controls
{
    /// <summary>
    /// Lets the user pick a folder.
    /// </summary>
    public class CommonFolderDialog
    {
        /// <summary>
        /// Opens in the folder i_InitialDirectory.
        /// </summary>
        public CommonFolderDialog(string i_InitialDirectory)
        {
            SelectedDirectory = i_InitialDirectory;
        }

        /// <summary>
        /// The folder the dialog opens in, and then the folder that was picked.
        /// </summary>
        public string SelectedDirectory { get; set; }

        /// <summary>
        /// Shows the dialog; on Ok, <see cref="SelectedDirectory"/> is the picked folder.
        /// </summary>
        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new CommonOpenFileDialog
            {
                Title = Resources.CommonFolderDialog_SelectFolder_Title,
                IsFolderPicker = true,
                InitialDirectory = SelectedDirectory
            };

            CommonFileDialogResult result = dialog.ShowDialog();

            if (result == CommonFileDialogResult.Ok)
            {
                SelectedDirectory = dialog.FileName;
            }

            return result;
        }
    }
}
