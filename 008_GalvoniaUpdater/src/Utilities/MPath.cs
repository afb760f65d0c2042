using System.IO;

namespace Galvonia.Updater.Utilities
{
    /// <summary>
    /// Path and folder helpers of the updater.
    /// </summary>
    public static class MPath
    {
        /// <summary>
        /// Creates the folder and every missing folder above it.
        /// </summary>
        public static void CreateDirRecursive(string i_Path)
        {
            Directory.CreateDirectory(i_Path);
        }

        /// <summary>
        /// Sets the attributes of every file below the folder that matches the pattern.
        /// </summary>
        public static void SetAttributesRecursive(string i_Path, string i_Pattern, FileAttributes i_Attributes)
        {
            if (!Directory.Exists(i_Path)) return;

            foreach (var file in Directory.GetFiles(i_Path, i_Pattern, SearchOption.AllDirectories))
                File.SetAttributes(file, i_Attributes);
        }

        /// <summary>
        /// Combines two paths; '\' and '/' in either become the separator of this system.
        /// </summary>
        public static string PathCombine(string i_Path1, string i_Path2)
        {
            return Path.Combine(Normalize(i_Path1), Normalize(i_Path2) ?? string.Empty);
        }

        /// <summary>
        /// Returns the program of a command line: its first word, or its first quoted part with the quotes.
        /// </summary>
        public static string FileStripArguments(string i_CommandLine)
        {
            var command = i_CommandLine.Trim();
            var end = command.StartsWith("\"") ? command.IndexOf('"', 1) + 1 : command.IndexOf(' ');
            return end <= 0 ? command : command.Substring(0, end);
        }

        private static string Normalize(string i_Path)
        {
            return i_Path?.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
