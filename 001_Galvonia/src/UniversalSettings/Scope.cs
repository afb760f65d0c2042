namespace Galvonia.UniversalSettings
{
    /// <summary>
    /// Whose folder a <see cref="LocalRepository"/> keeps its file in.
    /// </summary>
    public enum Scope
    {
        /// <summary>
        /// The user's local application data folder.
        /// </summary>
        User,

        /// <summary>
        /// The application data folder shared by all users of the machine.
        /// </summary>
        System
    }
}
