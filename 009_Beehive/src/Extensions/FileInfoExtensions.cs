using System.IO;
using System.Linq;

namespace Beehive.Extensions
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// Finds the file beside i_FileInfo with its name and one of the extensions i_Extensions, in that order.
        /// </summary>
        /// <returns>The file's full name, or null when there is none.</returns>
        public static string Find(this FileInfo i_FileInfo, params string[] i_Extensions)
        {
            return i_Extensions.Select(i_Extension => Path.ChangeExtension(i_FileInfo.FullName, i_Extension)).FirstOrDefault(File.Exists);
        }
    }
}
