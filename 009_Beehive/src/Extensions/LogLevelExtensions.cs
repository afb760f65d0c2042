using Beehive.Views.BackstageViews.GeneralOptionsView.Log;

namespace Beehive.Extensions
{
    public static class LogLevelExtensions
    {
        /// <summary>
        /// Adapts a Galvonia LogLevel to a NLog LogLevel, as the Beehive LogLevel of the same name.
        /// </summary>
        public static NLog.LogLevel Adapt(this Galvonia.Infrastructure.Logger.LogLevel i_Level)
        {
            return ((LogLevel)i_Level).Adapt();
        }
    }
}
