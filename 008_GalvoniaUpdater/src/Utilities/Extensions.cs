namespace Galvonia.Updater.Utilities
{
    /// <summary>
    /// Extension methods of the updater.
    /// </summary>
    public static class Extensions
    {
        private static readonly string[] _sizeUnits = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Whether the string is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string i_Value)
        {
            return string.IsNullOrEmpty(i_Value);
        }

        /// <summary>
        /// The size in bytes as text in the largest fitting unit ("1.5 MB").
        /// </summary>
        public static string ToPrettySize(this long i_Bytes)
        {
            double size = i_Bytes;
            var unit = 0;
            // Stops at TB, so the index never runs past the table and larger sizes show as many
            // TB; negative sizes stay in B.
            while (size >= 1024 && unit < _sizeUnits.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            // At most one decimal: 1536 gives "1.5 KB", 1023 gives "1023 B".
            return $"{size:0.#} {_sizeUnits[unit]}";
        }
    }
}
