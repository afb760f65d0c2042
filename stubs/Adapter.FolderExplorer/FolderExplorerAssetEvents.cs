// Stand-in for the asset events of an outside Honeycomb adapter's service (FolderExplorer): keeps the execution reports
// that the host sends, and a line for each report and each begin and end of a user's session, in a folder on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Events;

namespace Adapter.FolderExplorer
{
    public partial class FolderExplorerService : IServiceAssetEvents
    {
        /// <summary>
        /// Setting AssetEventsFolder of section FolderExplorer, by default FolderExplorerAssetEvents in the program's
        /// settings folder.
        /// </summary>
        public static string AssetEventsFolder => Settings.Get(Section, "AssetEventsFolder",
            Path.Combine(Settings.Get<string>("SettingsPath"), "FolderExplorerAssetEvents"));

        /// <summary>
        /// The recorder of the events of kind <typeparamref name="T"/> (execution or user login) of the user; null for
        /// another kind.
        /// </summary>
        public T GetAssetEvent<T>(IList<ISecurityToken> i_SecurityTokens, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null) where T : AssetEventBase
        {
            string user = i_SecurityTokens?.FirstOrDefault()?.Username;
            return (T)(typeof(T) == typeof(ExecutionEvent) ? new ReportEvent(user)
                : typeof(T) == typeof(UserLoginEvent) ? (AssetEventBase)new SessionEvent(user) : null);
        }

        /// <summary>
        /// Adds a line (time, user, event) to Events.txt in <see cref="AssetEventsFolder"/>; returns the folder.
        /// </summary>
        internal static string Record(string i_User, string i_Event)
        {
            string folder = Directory.CreateDirectory(AssetEventsFolder).FullName;
            File.AppendAllText(Path.Combine(folder, "Events.txt"), $"{DateTime.Now:s}\t{i_User}\t{i_Event}{Environment.NewLine}");
            return folder;
        }
    }

    /// <summary>
    /// Keeps a copy of each report sent.
    /// </summary>
    internal class ReportEvent : ExecutionEvent
    {
        private readonly string _user;

        public ReportEvent(string i_User)
        {
            _user = i_User;
        }

        public override void SendReport(string i_ReportFilePath, string i_Result, string i_Failed, string i_Passed)
        {
            string name = Path.GetFileName(i_ReportFilePath);
            string folder = FolderExplorerService.Record(_user, $"Report\t{name}\t{i_Result}\t{i_Failed}\t{i_Passed}");
            File.Copy(i_ReportFilePath, Path.Combine(folder, name), true);
        }
    }

    /// <summary>
    /// Records the begin and the end of the user's session.
    /// </summary>
    internal class SessionEvent : UserLoginEvent
    {
        private readonly string _user;

        public SessionEvent(string i_User)
        {
            _user = i_User;
        }

        public override void Begin(string i_ApplicationName)
        {
            FolderExplorerService.Record(_user, $"Begin\t{i_ApplicationName}");
        }

        public override void End()
        {
            FolderExplorerService.Record(_user, "End");
        }
    }
}
