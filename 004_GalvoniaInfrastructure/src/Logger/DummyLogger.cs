/*
 * Accepts every call of the logging interface and discards it. Every level flag and IsEnabled
 * report false, Name is null, and the reconfiguration event keeps no subscribers. Callers that
 * check a flag before building a message skip that work. Callers that log directly still evaluate
 * their arguments before the call, and those arguments are then thrown away. The class holds no
 * state, so one instance can be shared by any number of callers and threads with no required order
 * of calls.
 */
namespace Galvonia.Infrastructure.Logger
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Has no fields, and each member either returns a constant or does nothing. Passing it where
    /// an ILogger is expected turns off all output without changing any call site. None of these
    /// bodies throw, even for a null message, a null format string or a null exception.
    /// </summary>
    public class DummyLogger : ILogger
    {
        /// <summary>
        /// Subscriptions are accepted but not stored, so handlers added here are never invoked. The
        /// logger also keeps no reference to them, so subscribing does not keep the handler's
        /// target object alive.
        /// </summary>
        public event EventHandler<EventArgs> LoggerReconfigured
        {
            // Drops the handler instead of combining it into a delegate; without a backing field
            // there is nothing to raise.
            add
            {
            }
            // With nothing stored, removing any handler returns without effect, including null or
            // one that was never added.
            remove
            {
            }
        }

        /// <summary>
        /// Returns null, not an empty string, so code that prints or compares the logger name must
        /// handle null when this logger is in use.
        /// </summary>
        public string Name => null;

        /// <summary>
        /// Each Is...Enabled flag is a constant false, so a guard such as if
        /// (logger.IsTraceEnabled) skips the message-building work it protects.
        /// </summary>
        public bool IsTraceEnabled => false;

        public bool IsDebugEnabled => false;

        public bool IsInfoEnabled => false;

        public bool IsWarnEnabled => false;

        public bool IsErrorEnabled => false;

        /// <summary>
        /// All six levels up to fatal are off, so nothing logged through this instance is recorded
        /// at any severity.
        /// </summary>
        public bool IsFatalEnabled => false;

        /// <summary>
        /// Returns false for whatever level is passed, without reading the argument.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            return false;
        }
        #region Handle objects not string

        /// <summary>
        /// Takes T rather than object, so a value type such as an int arrives without boxing. The
        /// caller has still computed the value before this empty body discards it.
        /// </summary>
        public void Log<T>(LogLevel level, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The format provider is ignored along with the value; nothing is formatted, so culture
        /// settings have no effect.
        /// </summary>
        public void Log<T>(LogLevel level, IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate is never invoked, so any work it would do to build the message never runs.
        /// This is the cheapest form to call when this logger may be the one in use.
        /// </summary>
        public void Log(LogLevel level, Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The exception is neither inspected nor rethrown, so its details are lost if the log is
        /// the only place a failure is recorded.
        /// </summary>
        public void LogException(LogLevel level, string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// args comes after the two caller-info parameters, so positional arguments after message
        /// fill filePath and then lineNum first. Format arguments reach args only after both of
        /// those are given, or when args is passed by name.
        /// </summary>
        public void Log(LogLevel level, IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        /// <summary>
        /// When only a message is passed, this overload is chosen over the params one below. C#
        /// prefers a method that applies without expanding params. Both bodies are empty.
        /// </summary>
        public void Log(LogLevel level, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// A call that supplies format arguments still builds the params array at the call site,
        /// even though the body never reads it.
        /// </summary>
        public void Log(LogLevel level, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        /// <summary>
        /// The one-, two- and three-argument generic forms keep each argument's static type.
        /// Value-type arguments therefore arrive unboxed, and no params array is built.
        /// </summary>
        public void Log<TArgument>(LogLevel level, IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Log<TArgument>(LogLevel level, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        /// <summary>
        /// Two typed arguments, with or without a provider; both are ignored, and neither overload
        /// validates the format string against the argument count.
        /// </summary>
        public void Log<TArgument1, TArgument2>(LogLevel level, IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Log<TArgument1, TArgument2>(LogLevel level, string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        /// <summary>
        /// Three typed arguments is the widest generic form. Calls with more format arguments fall
        /// through to the params overloads.
        /// </summary>
        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle objects not string

        /// <summary>
        /// The Trace overloads mirror the Log shapes with the level fixed by the method name
        /// instead of passed in. Every body is empty, matching IsTraceEnabled returning false.
        /// </summary>
        public void Trace<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Trace<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// As with Log, the message delegate is never called, so an expensive trace message costs
        /// only the delegate allocation made by the caller.
        /// </summary>
        public void Trace(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Unlike the level-taking LogException, the exception overload shares the Trace name.
        /// Trace("text", ex) binds here rather than to Trace&lt;TArgument&gt;, because a
        /// non-generic method wins when the parameter types are the same.
        /// </summary>
        public void Trace(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// The format string is never parsed, so a malformed pattern raises no FormatException
        /// here, whatever a formatting logger would do with it.
        /// </summary>
        public void Trace(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Trace(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Same positional rule as the Log params overload: args is filled only after filePath and
        /// lineNum.
        /// </summary>
        public void Trace(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Trace<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Trace&lt;TArgument&gt; with a string argument competes with the non-generic overloads
        /// above. Where the parameter types come out the same, the non-generic one is chosen.
        /// </summary>
        public void Trace<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Trace<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two-argument trace form; the arguments are evaluated by the caller and then dropped
        /// unread.
        /// </summary>
        public void Trace<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Trace<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three-argument trace form; as with every method here, it returns without touching its
        /// parameters.
        /// </summary>
        public void Trace<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Debug

        #region Handle objects not string

        /// <summary>
        /// Debug repeats the Trace shapes at the debug level. A guard on IsDebugEnabled, which is
        /// false, skips these calls entirely.
        /// </summary>
        public void Debug<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Debug<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate is not invoked, so side effects inside it, such as counters or lazy loads,
        /// never happen under this logger.
        /// </summary>
        public void Debug(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The exception is discarded without being read, so accessing its stack trace or inner
        /// exceptions costs nothing here.
        /// </summary>
        public void Debug(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// Neither the provider nor the args array is used; no string.Format call takes place.
        /// </summary>
        public void Debug(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Debug(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Called with only a message, the non-params overload above is chosen instead; both do
        /// nothing.
        /// </summary>
        public void Debug(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Debug<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The generic argument is received unboxed and ignored.
        /// </summary>
        public void Debug<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Debug<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two-argument debug form, with no formatting and no storage.
        /// </summary>
        public void Debug<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Debug<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three-argument debug form; the widest typed shape before falling back to params.
        /// </summary>
        public void Debug<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #endregion

        #region Info

        #region Handle objects not string

        /// <summary>
        /// Info follows the same overload set. IsInfoEnabled is false, so a guarded info message is
        /// never built.
        /// </summary>
        public void Info<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Info<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate form means no message string is created, because the delegate is never
        /// called.
        /// </summary>
        public void Info(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Drops the exception; an info-level record of a handled error is lost with this logger.
        /// </summary>
        public void Info(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// No formatting with the given provider happens, so any culture-dependent output never
        /// gets built.
        /// </summary>
        public void Info(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Info(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The params array is allocated by the caller when arguments are supplied, then ignored
        /// here.
        /// </summary>
        public void Info(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Info<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// One typed argument, passed unboxed and discarded.
        /// </summary>
        public void Info<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Info<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two typed arguments, discarded without formatting.
        /// </summary>
        public void Info<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Info<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three typed arguments, discarded without formatting.
        /// </summary>
        public void Info<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #endregion

        #region Warn

        #region Handle objects not string

        /// <summary>
        /// Warn overloads follow the same shapes; IsWarnEnabled is false, so guarded warnings are
        /// skipped before this point.
        /// </summary>
        public void Warn<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Warn<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate is never invoked, so warning text built inside it is never produced.
        /// </summary>
        public void Warn(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The exception is dropped; warnings that carry an exception leave no trace.
        /// </summary>
        public void Warn(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// Provider and args are unused, and no formatting is attempted.
        /// </summary>
        public void Warn(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Warn(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Same positional rule as the other params overloads: filePath and lineNum come before
        /// args.
        /// </summary>
        public void Warn(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Warn<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Typed single argument, received unboxed and ignored.
        /// </summary>
        public void Warn<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Warn<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two typed arguments, ignored.
        /// </summary>
        public void Warn<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Warn<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three typed arguments, ignored.
        /// </summary>
        public void Warn<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #endregion

        #region Error

        #region Handle objects not string

        /// <summary>
        /// Error overloads also do nothing. Failures reported only through this logger are not
        /// recorded anywhere, and no exception is raised in their place.
        /// </summary>
        public void Error<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Error<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate that would describe the error is never called.
        /// </summary>
        public void Error(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The exception passed with an error message is neither logged nor rethrown; control
        /// returns to the caller as if it had been recorded.
        /// </summary>
        public void Error(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// The format string and args are never combined, so an error message with mismatched
        /// placeholders passes silently.
        /// </summary>
        public void Error(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Error(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The params array is built by the caller when arguments are given, then ignored.
        /// </summary>
        public void Error(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Error<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Single typed argument, unboxed and discarded.
        /// </summary>
        public void Error<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Error<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two typed arguments, discarded.
        /// </summary>
        public void Error<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Error<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three typed arguments, discarded.
        /// </summary>
        public void Error<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #endregion

        #region Fatal

        #region Handle objects not string

        /// <summary>
        /// Fatal overloads complete the set. A fatal report returns normally and does nothing, so
        /// no shutdown or flush is triggered by this logger.
        /// </summary>
        public void Fatal<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        public void Fatal<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The delegate is never invoked, even at fatal level.
        /// </summary>
        public void Fatal(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// The exception behind a fatal report is dropped; if the process then ends, nothing about
        /// the failure has been written.
        /// </summary>
        public void Fatal(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string without object

        /// <summary>
        /// Provider and args are unused here as in every other format overload.
        /// </summary>
        public void Fatal(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        public void Fatal(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Same params rule: format arguments follow filePath and lineNum or are passed by name.
        /// </summary>
        public void Fatal(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args)
        {
        }

        #endregion

        #region Handle format string with one object

        public void Fatal<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Typed single argument, ignored.
        /// </summary>
        public void Fatal<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with two objects

        public void Fatal<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Two typed arguments, ignored.
        /// </summary>
        public void Fatal<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion

        #region Handle format string with three objects

        public void Fatal<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        /// <summary>
        /// Three typed arguments, ignored; this is the last member and, like the rest, has an empty
        /// body.
        /// </summary>
        public void Fatal<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0)
        {
        }

        #endregion
        #endregion
    }
}
