// Stand-in for the notification service of an outside Honeycomb adapter: serves the notifications kept in a text file
// on this machine, one a line: "date<TAB>title<TAB>body" (date as yyyy-MM-ddTHH:mm:ss).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Notification;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.View;

namespace Adapter.FolderExplorer
{
    /// <summary>
    /// The notifications of the file <see cref="NotificationsFile"/>.
    /// </summary>
    public class FolderExplorerNotifications : INotificationsGet
    {
        public event NotificationHandler NotificationAdded;

        public string Identity => "FolderExplorerNotifications";

        public string Name => "Folder Explorer";

        /// <summary>
        /// Setting NotificationsFile of section FolderExplorer, by default FolderExplorerNotifications.txt in the
        /// program's settings folder.
        /// </summary>
        public static string NotificationsFile => Settings.Get(FolderExplorerService.Section, "NotificationsFile",
            Path.Combine(Settings.Get<string>("SettingsPath"), "FolderExplorerNotifications.txt"));

        /// <summary>
        /// The notifications of the file, none when there is no file; a notification's id is its line number.
        /// </summary>
        public Task<Tuple<IList<INotification>, string>> Get(IList<ISecurityToken> i_SecurityTokens, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null)
        {
            string file = NotificationsFile;
            IList<INotification> notifications = !File.Exists(file) ? new List<INotification>()
                : File.ReadAllLines(file).Select((i_Line, i_Index) => new { Fields = i_Line.Split('\t'), Id = (i_Index + 1).ToString() })
                    .Where(i_X => i_X.Fields.Length == 3)
                    .Select(i_X => (INotification)new Notification(i_X.Id)
                    {
                        DateTime = DateTime.Parse(i_X.Fields[0], CultureInfo.InvariantCulture),
                        Title = i_X.Fields[1],
                        Body = i_X.Fields[2],
                        CreatedBy = Name,
                        ExpirationTime = DateTime.MaxValue
                    }).ToList();
            return Task.FromResult(Tuple.Create(notifications, (string)null));
        }
    }

    /// <summary>
    /// A notification.
    /// </summary>
    public class Notification : INotification
    {
        public Notification(string i_Id)
        {
            Id = i_Id;
        }

        public string Id { get; }
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime DateTime { get; set; }
        public string CreatedBy { get; set; }
        public NotificationType NotificationType { get; set; }
        public DateTime ExpirationTime { get; set; }
        public IView Tile { get; set; }
        public object Token { get; set; }
        public bool IsBusy { get; set; }
    }
}
