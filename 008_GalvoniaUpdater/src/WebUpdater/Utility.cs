namespace WpfWebUpdaterMVVM.Utility
{
    /// <summary>
    /// The updater's string extensions under the name its users import.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the string is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string i_Value)
        {
            return Galvonia.Updater.Utilities.Extensions.IsNullOrEmpty(i_Value);
        }
    }
}
