using System;
using System.IO;

namespace Galvonia.UniversalSettings
{
    /// <summary>
    /// A settings file on this machine: &lt;scope's folder&gt;\&lt;company&gt;\&lt;product&gt;\&lt;file name&gt;.
    /// </summary>
    public class LocalRepository
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalRepository"/> class.
        /// </summary>
        /// <param name="i_Company">Company folder; a rooted path takes the place of the scope's folder.</param>
        /// <param name="i_Product">Product folder.</param>
        /// <param name="i_FileName">File name.</param>
        /// <param name="i_Scope">Whose folder holds the file.</param>
        public LocalRepository(string i_Company, string i_Product, string i_FileName, Scope i_Scope)
        {
            string folder = Environment.GetFolderPath(i_Scope == Scope.User ? Environment.SpecialFolder.LocalApplicationData : Environment.SpecialFolder.CommonApplicationData);
            FilePath = Path.Combine(folder, i_Company, i_Product, i_FileName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string FilePath { get; }

        #endregion
    }
}
