using NLog;
using System;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Log
{
    /// <summary>
    /// Static class to convert a Beehive LogLevel to NLog Loglevel
    /// </summary>
    public static class LogLevelAdapter
    {
        /// <summary>
        /// Adapts a Beehive LogLevel to a NLog LogLevel
        /// </summary>
        /// <param name="i_Level">LogLevel: The log level enum.</param>
        /// <returns> NLog.LogLevel: The adapted log level enum. </returns>
        public static NLog.LogLevel Adapt(this LogLevel i_Level)
        {
            // Each member maps to the NLog level of the same name. A value outside these seven,
            // such as a cast integer, throws ArgumentOutOfRangeException.
            switch (i_Level)
            {
                case LogLevel.Trace:
                    return NLog.LogLevel.Trace;
                case LogLevel.Debug:
                    return NLog.LogLevel.Debug;
                case LogLevel.Info:
                    return NLog.LogLevel.Info;
                case LogLevel.Warn:
                    return NLog.LogLevel.Warn;
                case LogLevel.Error:
                    return NLog.LogLevel.Error;
                case LogLevel.Fatal:
                    return NLog.LogLevel.Fatal;
                case LogLevel.Off:
                    return NLog.LogLevel.Off;
                default:
                    throw new ArgumentOutOfRangeException(nameof(i_Level));
            }
        }
    }
}
