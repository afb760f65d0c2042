namespace Garrolor.Help.View.Enums
{
    /// <summary>
    /// Why a help file could not be shown
    /// </summary>
    public enum FileErrorTypes { FileNotFound, NullFileName }
}
