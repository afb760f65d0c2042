namespace Galvonia.Infrastructure.Logger
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Logging facade of the framework; DummyLogger is the no-op implementation.
    /// </summary>
    public interface ILogger
    {
        event EventHandler<EventArgs> LoggerReconfigured;

        string Name { get; }

        bool IsTraceEnabled { get; }

        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        bool IsEnabled(LogLevel level);
        #region Handle objects not string

        void Log<T>(LogLevel level, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log<T>(LogLevel level, IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log(LogLevel level, Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void LogException(LogLevel level, string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Log(LogLevel level, IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Log(LogLevel level, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log(LogLevel level, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Log<TArgument>(LogLevel level, IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log<TArgument>(LogLevel level, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Log<TArgument1, TArgument2>(LogLevel level, IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log<TArgument1, TArgument2>(LogLevel level, string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle objects not string

        void Trace<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Trace(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Trace(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Trace<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Trace<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Trace<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Trace<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Debug

        #region Handle objects not string

        void Debug<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Debug(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Debug(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Debug<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Debug<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Debug<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Debug<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #endregion

        #region Info

        #region Handle objects not string

        void Info<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Info(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Info(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Info<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Info<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Info<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Info<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #endregion

        #region Warn

        #region Handle objects not string

        void Warn<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Warn(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Warn(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Warn<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Warn<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Warn<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Warn<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #endregion

        #region Error

        #region Handle objects not string

        void Error<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Error(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Error(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Error<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Error<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Error<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Error<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #endregion

        #region Fatal

        #region Handle objects not string

        void Fatal<T>(T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal<T>(IFormatProvider formatProvider, T value, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal(Func<string> messageFunc, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal(string message, Exception exception, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string without object

        void Fatal(IFormatProvider formatProvider, string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        void Fatal(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal(string message,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0, params object[] args);

        #endregion

        #region Handle format string with one object

        void Fatal<TArgument>(IFormatProvider formatProvider, string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal<TArgument>(string message, TArgument argument,
            [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with two objects

        void Fatal<TArgument1, TArgument2>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal<TArgument1, TArgument2>(string message,
              TArgument1 argument1, TArgument2 argument2, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion

        #region Handle format string with three objects

        void Fatal<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        void Fatal<TArgument1, TArgument2, TArgument3>(string message,
            TArgument1 argument1, TArgument2 argument2, TArgument3 argument3, [CallerFilePath] string filePath = null, [CallerLineNumber] int lineNum = 0);

        #endregion
        #endregion
    }
}
