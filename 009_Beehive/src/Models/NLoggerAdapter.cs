/*
 * Adapts an NLog logger to the ILogger interface, so each level-specific call is forwarded to the
 * one NLog logger an adapter holds. The static constructor builds a shared adapter bound to the
 * NLog logger named "Generic", exposes it through Current and assigns it to TimeAudit.Logger.
 * GetLogger builds a fresh adapter for a chosen name on each call. Most overloads taking a string
 * message first run it through FormatMessage, which appends the caller's source file name and line
 * number filled in by the compiler. The Trace through Fatal overloads that take a plain value or a
 * message delegate forward without that suffix.
 */
using Galvonia.Infrastructure;
using Galvonia.Infrastructure.Logger;
using Beehive.Extensions;
using System;
using System.Runtime.CompilerServices;

namespace Beehive.Models
{
    /// <summary>
    /// Every public member forwards to _currentLogger, which changes only inside GetLogger, so an
    /// adapter writes under one NLog logger for its whole life. The caller-info parameters on each
    /// method are supplied by the compiler at the call site and are normally left out by callers.
    /// </summary>
    public class NLoggerAdapter : ILogger
    {
        /// <summary>
        /// Starting logger for every adapter; it must be assigned before any adapter is
        /// constructed, because the instance constructor copies it.
        /// </summary>
        private static readonly NLog.Logger DefaultLogger;
        /// <summary>
        /// Set to DefaultLogger by the constructor and replaced at most once, by SetLogger, when
        /// the adapter comes from GetLogger.
        /// </summary>
        private NLog.Logger _currentLogger;
        /// <summary>
        /// Assigned only in the static constructor, so Current always hands out the same adapter,
        /// and it logs under "Generic".
        /// </summary>
        private static ILogger _instance;

        /// <summary>
        /// Runs once, before the first use of Current, GetLogger or the public constructor.
        /// </summary>
        static NLoggerAdapter()
        {
            DefaultLogger = NLog.LogManager.GetLogger("Generic");
            // Must come after the DefaultLogger assignment: the instance constructor reads
            // DefaultLogger, and swapping the two lines would leave the shared adapter holding
            // null, so its first call would fail.
            _instance = new NLoggerAdapter();
            // Happens as a side effect of first touching this class, so this assignment is not
            // made until some code has used NLoggerAdapter.
            TimeAudit.Logger = _instance;
        }

        /// <summary>
        /// A directly constructed adapter logs under "Generic" like Current, because only GetLogger
        /// goes on to replace the logger.
        /// </summary>
        public NLoggerAdapter()
        {
            _currentLogger = DefaultLogger;
        }

        /// <summary>
        /// Messages logged through this adapter carry the name "Generic", which is what NLog's
        /// output and its logger-name rules see.
        /// </summary>
        public static ILogger Current
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns a new adapter on every call rather than caching one, so two calls with the same
        /// name yield distinct adapters that forward to whatever logger NLog returns for that name.
        /// </summary>
        public static ILogger GetLogger(string i_LoggerName, Type i_CallingType = null)
        {
            NLoggerAdapter loggerAdapter = new NLoggerAdapter();
            loggerAdapter.SetLogger(i_LoggerName, i_CallingType);
            return loggerAdapter;
        }

        private void SetLogger(string i_LoggerName, Type i_CallingType)
        {
            // A non-null i_LoggerName always wins. GetLogger("Orders", typeof(NLoggerAdapter))
            // uses "Orders". GetLogger(null, typeof(NLoggerAdapter)) uses
            // "Beehive.Models.NLoggerAdapter". GetLogger(null) falls back to "Generic".
            _currentLogger = i_CallingType == null
                ? NLog.LogManager.GetLogger(i_LoggerName ?? "Generic")
                : NLog.LogManager.GetLogger(i_LoggerName ?? i_CallingType.FullName);
        }
        /// <summary>
        /// Handlers are attached to the wrapped NLog logger itself, so they fire when NLog
        /// reconfigures that logger. A handler must be removed through an adapter wrapping the same
        /// NLog logger it was added on.
        /// </summary>
        public event EventHandler<EventArgs> LoggerReconfigured
        {
            add { _currentLogger.LoggerReconfigured += value; }
            remove { _currentLogger.LoggerReconfigured -= value; }
        }
        /// <summary>
        /// "Generic" for Current and for directly built adapters, otherwise the name chosen in
        /// SetLogger.
        /// </summary>
        public string Name { get { return _currentLogger.Name; } }

        /// <summary>
        /// Gives access to the NLog factory that owns the wrapped logger and holds its
        /// configuration.
        /// </summary>
        public NLog.LogFactory Factory { get { return _currentLogger.Factory; } }

        /// <summary>
        /// These level checks query the wrapped logger on each read instead of storing a value, so
        /// callers can test them before building an expensive message.
        /// </summary>
        public bool IsTraceEnabled { get { return _currentLogger.IsTraceEnabled; } }

        public bool IsDebugEnabled { get { return _currentLogger.IsDebugEnabled; } }

        public bool IsInfoEnabled { get { return _currentLogger.IsInfoEnabled; } }

        public bool IsWarnEnabled { get { return _currentLogger.IsWarnEnabled; } }

        public bool IsErrorEnabled { get { return _currentLogger.IsErrorEnabled; } }

        public bool IsFatalEnabled { get { return _currentLogger.IsFatalEnabled; } }

        /// <summary>
        /// The Adapt extension converts the application's level into the level the NLog call takes;
        /// every overload below that accepts a LogLevel does the same conversion first.
        /// </summary>
        public bool IsEnabled(LogLevel i_Level)
        {
            return _currentLogger.IsEnabled(i_Level.Adapt());
        }
        /// <summary>
        /// Produces the message followed by a comma, the bare file name and the line number, or the
        /// message alone when the location is incomplete. It is generic so that the value passed to
        /// Log&lt;T&gt; can use the same path as strings.
        /// </summary>
        private static string FormatMessage<T>(T i_Message, string i_FilePath, int i_LineNum)
        {
            // Keeps only the last segment of the compiler-supplied path, so "src/Models/Hive.cs"
            // shrinks to "Hive.cs". A blank or whitespace path becomes null, which the next test
            // rejects.
            i_FilePath = !string.IsNullOrWhiteSpace(i_FilePath)
                ? System.IO.Path.GetFileName(i_FilePath)
                : null;
            // Both parts are required: a line number of zero, the default when no caller info is
            // supplied, or a missing file name leaves the message untouched.
            if (!string.IsNullOrWhiteSpace(i_FilePath) && i_LineNum > 0)
            {
                return string.Format("{0}, {1}:{2}", i_Message, i_FilePath, i_LineNum);
            }
            // A string message comes back unchanged; any other value is turned into text with its
            // own ToString.
            return i_Message.ToString();
        }

        /// <summary>
        /// Logs a prebuilt NLog event. The event's own level and parameters are used, and only its
        /// Message property gains the location suffix.
        /// </summary>
        public void Log(NLog.LogEventInfo i_LogEvent, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            // This writes into the caller's event object, so passing the same event a second time
            // appends a second file-and-line suffix.
            i_LogEvent.Message = FormatMessage(i_LogEvent.Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_LogEvent);
        }

        /// <summary>
        /// Like the overload above, but passes i_WrapperType to NLog, which uses it to skip that
        /// wrapper's frames when working out the call site.
        /// </summary>
        public void Log(Type i_WrapperType, NLog.LogEventInfo i_LogEvent, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_LogEvent.Message = FormatMessage(i_LogEvent.Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_WrapperType, i_LogEvent);
        }

        /// <summary>
        /// Unlike Trace&lt;T&gt; through Fatal&lt;T&gt;, this value overload does add the location.
        /// The value is turned into text before NLog sees it, so NLog receives a string instead of
        /// the original object.
        /// </summary>
        public void Log<T>(LogLevel i_Level, T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            string msg = FormatMessage(i_Value, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), msg);
        }

        /// <summary>
        /// The value is already rendered to text by ToString, or by string.Format when the location
        /// is added, before i_FormatProvider reaches NLog. The provider therefore does not shape
        /// how the value itself appears.
        /// </summary>
        public void Log<T>(LogLevel i_Level, IFormatProvider i_FormatProvider, T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            string msg = FormatMessage(i_Value, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_FormatProvider, msg);
        }

        /// <summary>
        /// The delegate goes to NLog as it is and the caller-info values are ignored, so this text
        /// gets no suffix. NLog runs the delegate only when the level is enabled.
        /// </summary>
        public void Log(LogLevel i_Level, Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Log(i_Level.Adapt(), i_MessageFunc);
        }

        public void LogException(LogLevel i_Level, string i_Message, Exception i_Exception, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            // NLog takes the exception first, which attaches it to the event instead of formatting
            // it into the message text.
            _currentLogger.Log(i_Level.Adapt(), i_Exception, i_Message);
        }

        /// <summary>
        /// Because i_FilePath and i_LineNum come before i_Args, positional values after the message
        /// fill those two first. Format arguments reach i_Args only after explicit location values,
        /// or when i_Args is named.
        /// </summary>
        public void Log(LogLevel i_Level, IFormatProvider i_FormatProvider, string i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_FormatProvider, i_Message, i_Args);
        }

        public void Log(LogLevel i_Level, string i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_Message);
        }

        /// <summary>
        /// Reached when format arguments follow explicit location values, as in Log(level, "Count
        /// {0}", path, 42, 7).
        /// </summary>
        public void Log(LogLevel i_Level, string i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_Message, i_Args);
        }

        /// <summary>
        /// NLog uses the provider to render i_Argument into the suffixed template, so a decimal 1.5
        /// under a culture that uses a comma prints as 1,5.
        /// </summary>
        public void Log<TArgument>(LogLevel i_Level, IFormatProvider i_FormatProvider, string i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_FormatProvider, i_Message, i_Argument);
        }

        /// <summary>
        /// i_Argument precedes the caller-info parameters, so a non-string argument such as an int
        /// selects this overload. A single string argument instead matches the non-generic overload
        /// that takes i_FilePath first.
        /// </summary>
        public void Log<TArgument>(LogLevel i_Level, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_Message, i_Argument);
        }

        /// <summary>
        /// Placeholders {0} and {1} in the suffixed template take i_Argument1 and i_Argument2 in
        /// that order.
        /// </summary>
        public void Log<TArgument1, TArgument2>(LogLevel i_Level, IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Log<TArgument1, TArgument2>(LogLevel i_Level, String i_Message, TArgument1 i_Argument1,
            TArgument2 i_Argument2, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_Message, i_Argument1, i_Argument2);
        }

        /// <summary>
        /// Three is the most arguments the typed overloads take; larger sets must go through the
        /// params overloads and follow their positional rule.
        /// </summary>
        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel i_Level, IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_FormatProvider, i_Message,
                i_Argument1, i_Argument2, i_Argument3);
        }

        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel i_Level, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Log(i_Level.Adapt(), i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// Level-named value overloads like this one hand the value to NLog unchanged and ignore
        /// the caller info, so Trace(42) logs just 42. Trace("text") instead binds to the
        /// non-generic string overload, which adds the suffix.
        /// </summary>
        public void Trace<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Trace(i_Value);
        }

        /// <summary>
        /// NLog formats the raw value with the given provider; no file and line are added.
        /// </summary>
        public void Trace<T>(IFormatProvider i_FormatProvider, T i_Value, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Trace(i_FormatProvider, i_Value);
        }

        /// <summary>
        /// No suffix here: the delegate's text is produced by NLog, and only when Trace is enabled.
        /// </summary>
        public void Trace(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Trace(i_MessageFunc);
        }

        public void Trace(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            // The adapter takes the message before the exception, but NLog takes the exception
            // first; the same swap is made at every level below.
            _currentLogger.Trace(i_Exception, i_Message);
        }

        /// <summary>
        /// The same positional rule as the params Log overloads applies: values after the message
        /// fill i_FilePath and i_LineNum before any reach i_Args.
        /// </summary>
        public void Trace(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_FormatProvider, i_Message, i_Args);
        }

        public void Trace(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_Message);
        }

        public void Trace(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_Message, i_Args);
        }

        public void Trace<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_FormatProvider, i_Message, i_Argument);
        }

        /// <summary>
        /// Trace("Id {0}", 7) lands here because 7 cannot convert to i_FilePath's string type.
        /// Trace("Id {0}", "x") binds to the non-generic overload with "x" as the file path.
        /// </summary>
        public void Trace<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_Message, i_Argument);
        }

        public void Trace<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1,
            TArgument2 i_Argument2, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Trace<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_Message, i_Argument1, i_Argument2);
        }

        public void Trace<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        public void Trace<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Trace(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// Same behaviour as Trace&lt;T&gt;: the location is dropped, so callers who want the file
        /// and line use a string overload.
        /// </summary>
        public void Debug<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Debug(i_Value);
        }

        public void Debug<T>(IFormatProvider i_FormatProvider, T i_Value, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Debug(i_FormatProvider, i_Value);
        }

        public void Debug(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Debug(i_MessageFunc);
        }

        public void Debug(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Exception, i_Message);
        }

        public void Debug(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_FormatProvider, i_Message, i_Args);
        }

        public void Debug(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Message);
        }

        /// <summary>
        /// Debug("Took {0} ms", 5) cannot use this overload, because 5 does not convert to string
        /// for i_FilePath, so it falls to Debug&lt;TArgument&gt;.
        /// </summary>
        public void Debug(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Message, i_Args);
        }

        public void Debug<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_FormatProvider, i_Message, i_Argument);
        }

        public void Debug<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Message, i_Argument);
        }

        public void Debug<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Debug<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Message, i_Argument1, i_Argument2);
        }

        public void Debug<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        public void Debug<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Debug(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// Compare Log&lt;T&gt; at the Info level, which formats the value and does add the
        /// location suffix.
        /// </summary>
        public void Info<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Info(i_Value);
        }

        public void Info<T>(IFormatProvider i_FormatProvider, T i_Value, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Info(i_FormatProvider, i_Value);
        }

        public void Info(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Info(i_MessageFunc);
        }

        public void Info(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Exception, i_Message);
        }

        public void Info(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_FormatProvider, i_Message, i_Args);
        }

        public void Info(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Message);
        }

        /// <summary>
        /// Info("Loaded {0}", path, line, name) reaches i_Args only because the location is given
        /// explicitly first.
        /// </summary>
        public void Info(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Message, i_Args);
        }

        public void Info<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_FormatProvider, i_Message, i_Argument);
        }

        public void Info<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Message, i_Argument);
        }

        public void Info<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Info<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Message, i_Argument1, i_Argument2);
        }

        public void Info<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        public void Info<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Info(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// Warn(obj) passes obj itself to NLog, so its rendering is left to NLog and no location is
        /// added.
        /// </summary>
        public void Warn<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Warn(i_Value);
        }

        public void Warn<T>(IFormatProvider i_FormatProvider, T i_Value, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Warn(i_FormatProvider, i_Value);
        }

        public void Warn(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Warn(i_MessageFunc);
        }

        /// <summary>
        /// Warn("Slow frame", ex) keeps the exception as a separate event field, while the suffixed
        /// message is the text.
        /// </summary>
        public void Warn(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Exception, i_Message);
        }

        public void Warn(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_FormatProvider, i_Message, i_Args);
        }

        public void Warn(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Message);
        }

        public void Warn(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Message, i_Args);
        }

        public void Warn<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_FormatProvider, i_Message, i_Argument);
        }

        public void Warn<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Message, i_Argument);
        }

        public void Warn<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Warn<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Message, i_Argument1, i_Argument2);
        }

        public void Warn<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        public void Warn<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Warn(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// Like the other value forms, this ignores the caller info, so Error(obj) shows no file or
        /// line.
        /// </summary>
        public void Error<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Error(i_Value);
        }

        public void Error<T>(IFormatProvider i_FormatProvider, T i_Value, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Error(i_FormatProvider, i_Value);
        }

        public void Error(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Error(i_MessageFunc);
        }

        public void Error(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Exception, i_Message);
        }

        public void Error(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_FormatProvider, i_Message, i_Args);
        }

        public void Error(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Message);
        }

        public void Error(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Message, i_Args);
        }

        public void Error<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_FormatProvider, i_Message, i_Argument);
        }

        /// <summary>
        /// Error("Code {0}", 404) picks this overload, because 404 cannot bind to i_FilePath.
        /// </summary>
        public void Error<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Message, i_Argument);
        }

        public void Error<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Error<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Message, i_Argument1, i_Argument2);
        }

        public void Error<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        public void Error<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3, 
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Error(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// The location is dropped here too; the Fatal string overloads are the ones that add it.
        /// </summary>
        public void Fatal<T>(T i_Value, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Fatal(i_Value);
        }

        public void Fatal<T>(IFormatProvider i_FormatProvider, T i_Value,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Fatal(i_FormatProvider, i_Value);
        }

        public void Fatal(Func<string> i_MessageFunc, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            _currentLogger.Fatal(i_MessageFunc);
        }

        /// <summary>
        /// The exception goes to NLog ahead of the suffixed message, matching every other level.
        /// </summary>
        public void Fatal(String i_Message, Exception i_Exception,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Exception, i_Message);
        }

        public void Fatal(IFormatProvider i_FormatProvider, String i_Message,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_FormatProvider, i_Message, i_Args);
        }

        public void Fatal(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Message);
        }

        /// <summary>
        /// Format arguments reach i_Args only after an explicit file path and line number, or by
        /// naming i_Args.
        /// </summary>
        public void Fatal(String i_Message, [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0, params Object[] i_Args)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Message, i_Args);
        }

        public void Fatal<TArgument>(IFormatProvider i_FormatProvider, String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_FormatProvider, i_Message, i_Argument);
        }

        public void Fatal<TArgument>(String i_Message, TArgument i_Argument,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Message, i_Argument);
        }

        public void Fatal<TArgument1, TArgument2>(IFormatProvider i_FormatProvider, String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_FormatProvider, i_Message, i_Argument1, i_Argument2);
        }

        public void Fatal<TArgument1, TArgument2>(String i_Message, TArgument1 i_Argument1, TArgument2 i_Argument2,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Message, i_Argument1, i_Argument2);
        }

        public void Fatal<TArgument1, TArgument2, TArgument3>(IFormatProvider i_FormatProvider, String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_FormatProvider, i_Message, i_Argument1, i_Argument2, i_Argument3);
        }

        /// <summary>
        /// As in every typed form, the arguments come ahead of the caller-info parameters, so no
        /// explicit location is needed to reach them.
        /// </summary>
        public void Fatal<TArgument1, TArgument2, TArgument3>(String i_Message,
            TArgument1 i_Argument1, TArgument2 i_Argument2, TArgument3 i_Argument3,
            [CallerFilePath] string i_FilePath = null, [CallerLineNumber] int i_LineNum = 0)
        {
            i_Message = FormatMessage(i_Message, i_FilePath, i_LineNum);
            _currentLogger.Fatal(i_Message, i_Argument1, i_Argument2, i_Argument3);
        }
    }
}
