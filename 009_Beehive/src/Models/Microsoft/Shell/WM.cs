namespace Beehive.Models.Microsoft.Shell
{
    /// <summary>
    /// Window message ids, as NativeMethods.MessageHandler receives them.
    /// </summary>
    public enum WM
    {
    }
}
