namespace Galvonia.Infrastructure.Logger
{
    /// <summary>
    /// Severity of a log message, from the most verbose to none.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Off
    }
}
