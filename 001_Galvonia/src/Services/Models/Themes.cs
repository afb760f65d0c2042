namespace Galvonia.Services.Models
{
    /// <summary>
    /// The application's themes, stored in the settings as "Theme".
    /// </summary>
    public enum Themes
    {
        /// <summary>
        /// The thin theme.
        /// </summary>
        Thin
    }
}
