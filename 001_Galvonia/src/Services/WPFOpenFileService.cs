using System.Windows;
using Microsoft.Win32;

namespace Galvonia.Services
{
    /// <summary>
    /// Lets the user pick a file to open.
    /// </summary>
    public class WPFOpenFileService
    {
        #region Properties

        /// <summary>
        /// The file types offered, as in <see cref="FileDialog.Filter"/>.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// The file the user picked.
        /// </summary>
        public string FileName { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the open file dialog over the given window.
        /// </summary>
        /// <returns>True when the user picked a file.</returns>
        public bool? ShowDialog(Window i_Owner)
        {
            var dialog = new OpenFileDialog { Filter = Filter ?? string.Empty };
            bool? result = i_Owner == null ? dialog.ShowDialog() : dialog.ShowDialog(i_Owner);
            FileName = dialog.FileName;
            return result;
        }

        #endregion
    }
}
