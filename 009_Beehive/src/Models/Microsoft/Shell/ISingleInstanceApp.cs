using System.Collections.Generic;

namespace Beehive.Models.Microsoft.Shell
{
    /// <summary>
    /// An application that runs once per user: a further start hands its command line to it.
    /// </summary>
    public interface ISingleInstanceApp
    {
        /// <summary>
        /// Called in the running instance when a further instance is started, with that instance's command line.
        /// </summary>
        bool SignalExternalCommandLineArgs(IList<string> i_Args);
    }
}
