// Stand-in for the notification service of an outside Honeycomb adapter: serves the notifications kept in a text file
// on this machine, one a line: "date<TAB>title<TAB>body" (date as yyyy-MM-ddTHH:mm:ss); a line appended to the file
// while the host listens is a notification added.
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
        private readonly object _locker = new object();
        private NotificationHandler _notificationAdded;
        private FileSystemWatcher _watcher;
        private int _lineCount;

        /// <summary>
        /// Raised for each line appended to the file from the first subscription on.
        /// </summary>
        public event NotificationHandler NotificationAdded
        {
            add
            {
                lock (_locker)
                {
                    _notificationAdded += value;
                    _watcher = _watcher ?? Watch(NotificationsFile);
                }
            }
            remove
            {
                lock (_locker)
                {
                    _notificationAdded -= value;
                }
            }
        }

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
            IList<INotification> notifications = Read(File.Exists(file) ? File.ReadAllLines(file) : new string[0]).ToList();
            return Task.FromResult(Tuple.Create(notifications, (string)null));
        }

        #region Private

        /// <summary>
        /// The notifications of the lines.
        /// </summary>
        private IEnumerable<INotification> Read(string[] i_Lines)
        {
            return i_Lines.Select((i_Line, i_Index) => new { Fields = i_Line.Split('\t'), Id = (i_Index + 1).ToString() })
                .Where(i_X => i_X.Fields.Length == 3)
                .Select(i_X => (INotification)new Notification(i_X.Id)
                {
                    DateTime = DateTime.Parse(i_X.Fields[0], CultureInfo.InvariantCulture),
                    Title = i_X.Fields[1],
                    Body = i_X.Fields[2],
                    CreatedBy = Name,
                    ExpirationTime = DateTime.MaxValue
                });
        }

        /// <summary>
        /// Watches the file from its present length; null when its folder does not exist.
        /// </summary>
        private FileSystemWatcher Watch(string i_File)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(i_File));
            if (!Directory.Exists(folder))
            {
                return null;
            }

            _lineCount = File.Exists(i_File) ? File.ReadAllLines(i_File).Length : 0;
            var watcher = new FileSystemWatcher(folder, Path.GetFileName(i_File));
            watcher.Created += (i_Sender, i_E) => OnFileChanged(i_E.FullPath);
            watcher.Changed += (i_Sender, i_E) => OnFileChanged(i_E.FullPath);
            watcher.EnableRaisingEvents = true;
            return watcher;
        }

        /// <summary>
        /// Raises <see cref="NotificationAdded"/> for each line after the lines read before; a file being written, or with a
        /// line that is no notification yet, is read at its next change.
        /// </summary>
        private void OnFileChanged(string i_File)
        {
            List<INotification> added;
            lock (_locker)
            {
                string[] lines;
                try
                {
                    lines = File.ReadAllLines(i_File);
                    added = Read(lines).Where(i_X => int.Parse(i_X.Id) > _lineCount).ToList();
                }
                catch (Exception e) when (e is IOException || e is FormatException)
                {
                    return;
                }

                _lineCount = lines.Length;
            }

            added.ForEach(i_X => _notificationAdded?.Invoke(i_X));
        }

        #endregion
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
