/*
 * Declares the logging contract the framework codes against: one level-tagged exception entry,
 * Trace with zero to three typed arguments, Error for a value, a message or a message with an
 * exception, and Fatal for a value. Every member ends with optional filePath and lineNum
 * parameters marked CallerFilePath and CallerLineNumber, so the compiler fills in the calling
 * source file and line.
 */
namespace Galvonia.Infrastructure.Logger
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Logging facade of the framework, with the members its callers use; DummyLogger is the no-op implementation.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Callers should leave filePath and lineNum out; any value passed explicitly replaces the
        /// call site the compiler would supply.
        /// </summary>
        void LogException(LogLevel level, string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #region Trace

        void Trace(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        /// <summary>
        /// The argument stays separate from the message and keeps its own type.
        /// </summary>
        void Trace<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Error

        /// <summary>
        /// Error&lt;T&gt; and Fatal&lt;T&gt; take a value of any type instead of a message string.
        /// </summary>
        void Error<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        void Fatal<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);
    }
}
