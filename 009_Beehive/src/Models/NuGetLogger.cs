/*
 * Forwards NuGet log messages to this class's NLog logger, prefixing each with its level. File
 * conflicts are always resolved as Ignore.
 */
using NLog;
using NuGet;

namespace Beehive.Models
{
    public class NuGetLogger : NuGet.ILogger
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public FileConflictResolution ResolveFileConflict(string i_Message)
        {
            return FileConflictResolution.Ignore;
        }

        public void Log(MessageLevel i_Level, string i_Message, params object[] i_Args)
        {
            // Formats before logging: level Info with "Installing {0}" and argument "X" becomes
            // "Info:Installing X".
            var message = $"{i_Level}:{string.Format(i_Message, i_Args)}";
            switch (i_Level)
            {
                case MessageLevel.Debug:
                    Logger.Debug(message);
                    break;
                case MessageLevel.Error:
                    Logger.Error(message);
                    break;
                case MessageLevel.Info:
                    Logger.Info(message);
                    break;
                case MessageLevel.Warning:
                    Logger.Warn(message);
                    break;
                // Any other level is dropped without being logged.
                default:
                    break;
            }
        }
    }
}
