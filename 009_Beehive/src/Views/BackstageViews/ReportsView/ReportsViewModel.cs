/*
 * Lists report folders from the configured reports folder in a backstage view, filtered by a date
 * window and by search text, and adds new reports as applications finish executing. The
 * constructor builds the selectable date ranges, restores the saved one, wires the commands and
 * subscribes to begin and end broadcasts of execution events. A begin stores the execution result
 * for its channel, and the matching end saves it to the reports folder and inserts it at the top
 * of Reports. Refresh runs on a background task: it parses every subfolder into a Report, derives
 * EndDate from StartDate and the current range, filters, and replaces Reports on the UI thread.
 * Load checks that the folder is writable, points the file watcher at it and refreshes; watcher
 * events clear SearchString, whose setter refreshes again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Beehive.Core;
using Beehive.Properties;
using Beehive.Views.BackstageViews.GeneralOptionsView;
using Beehive.Views.BackstageViews.ReportsView.Models;
using Galvonia.Base;
using Galvonia.Commands;
using Galvonia.Services.MessageBox;
using Galvonia.UniversalSettings;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application;
using Honeycomb.Sdk.v1_0.Adapter.Application.EventPublishers;
using Honeycomb.Sdk.v1_0.Adapter.Events;
using Honeycomb.Sdk.v1_2.Adapter.Application;
using Honeycomb.Sdk.v1_2.Adapter.Service.Barcode.Support;
using Microsoft.Practices.ObjectBuilder2;

namespace Beehive.Views.BackstageViews.ReportsView
{
    public class ReportsViewModel : DynamicStatusViewModelBase
    {
        /// <summary>
        /// Counts refresh tasks currently inside the Task.Run body. It is raised on entry and
        /// lowered in the finally, so it returns to its prior value on every exit path.
        /// </summary>
        private int _refreshCount;

        /// <summary>
        /// Watches the reports folder for file and folder names being created, deleted or renamed.
        /// It raises events only after Load has set its Path and enabled it.
        /// </summary>
        private FileSystemWatcher Watcher { get; }

        /// <summary>
        /// Chooses Refresh's matching mode: true requires a whole, case-sensitive name match, and
        /// false a case-insensitive substring match. It is a plain property, so setting it neither
        /// notifies nor refreshes; the SearchString setter resets it to false.
        /// </summary>
        public bool IsSearchExactName { get; set; }

        public RelayCommand ScanBarcodeCommand { get; set; }

        /// <summary>
        /// Supplies AllReportsFolder, the folder that Refresh enumerates, the watcher observes and
        /// finished execution results are saved into.
        /// </summary>
        private GeneralOptionsViewModel Options { get; }

        /// <summary>
        /// Sets StartDate to the current moment, whose time of day is normally not midnight, so the
        /// setter keeps it as is. It then refreshes so the window ends today.
        /// </summary>
        private void SetDateToToday()
        {
            StartDate = DateTime.Now;
            Refresh();
        }

        public ObservableCollection<Report> Reports
        {
            get => Get<ObservableCollection<Report>>();
            set => Set(value);
        }

        /// <summary>
        /// Newest bound of the date window; EndDate lies before it. A value at exactly midnight is
        /// moved to 23:59:59 of the same day, so a date picked without a time becomes the last
        /// second of that day. Assigning the value already held is ignored and does not notify.
        /// </summary>
        public DateTime StartDate
        {
            get => Get<DateTime>();
            set
            {
                if (value == StartDate)
                {
                    return;
                }

                var start = value;

                // Add the entire day
                if (start.TimeOfDay == default(TimeSpan))
                {
                    start = start.Add(new TimeSpan(23, 59, 59));
                }

                Set(start);
            }
        }

        /// <summary>
        /// Oldest bound of the window, written by Refresh from StartDate minus the range's span, or
        /// from OldestDate for AllTime.
        /// </summary>
        public DateTime EndDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        public ObservableCollection<ReportRange> ReportRanges
        {
            get => Get<ObservableCollection<ReportRange>>();
            set => Set(value);
        }

        /// <summary>
        /// The range that Refresh applies. Each assignment, including the one in the constructor,
        /// persists the range's Label under "ReportDateRange" and saves settings, so the value must
        /// not be null.
        /// </summary>
        public ReportRange CurrentRange
        {
            get => Get<ReportRange>();
            set
            {
                Set(value);
                Settings.Set("ReportDateRange", CurrentRange.Label);
                Settings.Save();
            }
        }

        /// <summary>
        /// Open-ended range whose TimeSpan is left unset; Refresh checks for it and uses OldestDate
        /// instead of subtracting a span.
        /// </summary>
        public ReportRange AllTime { get; set; }

        /// <summary>
        /// Earliest and latest report timestamps found by the last Refresh; both are today when no
        /// valid report folder exists.
        /// </summary>
        public DateTime OldestDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        public DateTime NewestDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        /// <summary>
        /// True when at least one container adapter implements ISupportsBarcodeInfo; it also gates
        /// ScanBarcodeCommand.
        /// </summary>
        public bool IsBarcodeInfoSupported
        {
            get => Get<bool>();
            set => Set(value);
        }


        /// <summary>
        /// The first adapter implementing ISupportsBarcodeInfo, or null when there is none.
        /// </summary>
        public ISupportsBarcodeInfo SupportsBarcodeInfo
        {
            get => Get<ISupportsBarcodeInfo>();
            set => Set(value);
        }

        /// <summary>
        /// Free-text filter for report names. Only an actual change outside design mode switches
        /// back to substring matching and refreshes.
        /// </summary>
        public string SearchString
        {
            get => Get<string>();
            set
            {
                if (Set(value) && !IsInDesignMode)
                {
                    IsSearchExactName = false;
                    Refresh();
                }
            }
        }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand<string> OpenReportCommand { get; set; }

        public RelayCommand ChangeDateRangeCommand { get; set; }

        public RelayCommand SetDateToTodayCommand { get; set; }
        /// <summary>
        /// Holds each channel's execution result between its begin and end broadcasts. A channel
        /// must end before it begins again, since Dictionary.Add throws on a key already present.
        /// </summary>
        private readonly Dictionary<IEventChannel, IExecutionResult> _pendingExecutionResult = new Dictionary<IEventChannel, IExecutionResult>(); 



        /// <summary>
        /// Leaves Options, Watcher, the commands and the collections unset, so Load and the
        /// commands need the other constructor.
        /// </summary>
        public ReportsViewModel()
        {
        }

        public ReportsViewModel(IHoneycombContainer i_Container, GeneralOptionsViewModel i_Options)
        {
            Options = i_Options;

            // Only the first barcode-capable adapter is used; any further ones are ignored.
            var supportbarcodeInfo =
                i_Container.Adapters.OfType<ISupportsBarcodeInfo>().ToList();
            SupportsBarcodeInfo = supportbarcodeInfo.FirstOrDefault();
            IsBarcodeInfoSupported = SupportsBarcodeInfo != null;

            AllTime = new ReportRange
            {
                Name = Resources.ReportsViewModel_ReportsViewModel_All_Time,
                Label = "AllTime",
            };

            // Six fixed spans, from one day to 365 days, followed by AllTime, for seven choices in
            // all.
            ReportRanges = new ObservableCollection<ReportRange>()
            {
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_1_Day,
                    Label = "1Day",
                    TimeSpan = new TimeSpan(1, 0, 0, 0),
                },
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_3_Days,
                    Label = "3Days",
                    TimeSpan = new TimeSpan(3, 0, 0, 0),
                },
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_7_Days,
                    Label = "7Days",
                    TimeSpan = new TimeSpan(7, 0, 0, 0),
                },
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_30_Days,
                    Label = "30Days",
                    TimeSpan = new TimeSpan(30, 0, 0, 0),
                },
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_90_Days,
                    Label = "90Days",
                    TimeSpan = new TimeSpan(90, 0, 0, 0),
                },
                new ReportRange
                {
                    Name = Resources.ReportsViewModel_ReportsViewModel_1_Year,
                    Label = "1Year",
                    TimeSpan = new TimeSpan(365, 0, 0, 0),
                },
                AllTime,
            };

            // Restores the saved range label, defaulting to "1Day". The saved label must match one
            // of the seven labels, because First throws when nothing matches.
            var dateRange = Settings.Get("ReportDateRange", ReportRanges[0].Label);
            CurrentRange = ReportRanges.First(i_X => i_X.Label == dateRange);

            Reports = new ObservableCollection<Report>();
            // Both the refresh and range-change commands simply re-run Refresh, which reads
            // CurrentRange when it runs.
            RefreshCommand = new RelayCommand(() => Refresh());
            ChangeDateRangeCommand = new RelayCommand(() => Refresh());
            SetDateToTodayCommand = new RelayCommand(SetDateToToday);
            ScanBarcodeCommand = new RelayCommand(OnScanBarcode, () => IsBarcodeInfoSupported);
            // Begin broadcasts from the container's applications store the channel's execution
            // result.
            i_Container.Applications.RegisterBeginBroadcast<IApplicationExecutionEventPublisher>(
                (i_Adapter, i_Channel) =>
                {
                    i_Channel.Subscribe<IExecutionResult>(this, i_Task => OnBeginBroadcast(i_Channel, i_Task));
                });

            //handling other applications
            var adapterApplications = i_Container.Applications.OfType<IAdapterApplicationSupportsMultipleVersions>().ToList();
            // Applications with several versions are also subscribed, but only through their
            // versions marked active. Those versions are gathered into one list that receives the
            // same begin subscription.
            if (adapterApplications.Any())
            {
                List<IAdapter> activeAdapterApplications = new List<IAdapter>();
                adapterApplications.ForEach(i_AppMultiple =>
                {
                    i_AppMultiple.Versions.ForEach(i_Version =>
                    {
                        if (i_Version.IsActive)
                        {
                            IAdapter activeApp = i_Version;
                            if (activeApp != null)
                            {
                                activeAdapterApplications.Add(activeApp);
                            }

                        }
                    });
                });

                if (activeAdapterApplications.Any())
                {
                    activeAdapterApplications.RegisterBeginBroadcast<IApplicationExecutionEventPublisher>((i_EventSource, i_Channel) =>
                    {
                        i_Channel.Subscribe<IExecutionResult>(this, i_Task => OnBeginBroadcast(i_Channel, i_Task));
                    });
                }
            }




            // End broadcasts, from the container's applications and from the same active versions,
            // save the stored result and add it to the list.
            i_Container.Applications.RegisterEndBroadcast<IApplicationExecutionEventPublisher>(
                (i_Adapter, i_Channel) => { OnEndBroadcast(i_Channel); });

            // Gathers the active versions again, the same way as for begin broadcasts, so end
            // broadcasts reach the same adapters.
            if (adapterApplications.Any())
            {
                List<IAdapter> activeAdapterApplications = new List<IAdapter>();
                adapterApplications.ForEach(i_AppMultiple =>
                {
                    i_AppMultiple.Versions.ForEach(i_Version =>
                    {
                        if (i_Version.IsActive)
                        {
                            IAdapter activeApp = i_Version;
                            if (activeApp != null)
                            {
                                activeAdapterApplications.Add(activeApp);
                            }

                        }
                    });
                });

                if (activeAdapterApplications.Any())
                {
                    activeAdapterApplications.RegisterEndBroadcast<IApplicationExecutionEventPublisher>((i_EventSource, i_Channel) =>
                    {
                        OnEndBroadcast(i_Channel);
                    });
                }

            }


            // Opening a report is always allowed; a missing file is handled inside the handler.
            OpenReportCommand = new RelayCommand<string>(OnOpenReportFile, i_Obj => true);

            // Only name changes are watched, so content edits inside a report do not trigger a
            // refresh.
            Watcher = new FileSystemWatcher
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName,
            };

            Watcher.Renamed += OnDirectoryChanged;
            Watcher.Created += OnDirectoryChanged;
            Watcher.Deleted += OnDirectoryChanged;
        }

        /// <summary>
        /// Completes a channel's execution: saves the result stored at begin into the reports
        /// folder, builds a Report from it and queues its insertion at index 0, the same
        /// newest-first position Refresh uses. Channels with no stored result, or with a result
        /// that is not an ExecutionResult, are skipped.
        /// </summary>
        private void OnEndBroadcast(IEventChannel i_Channel)
        {
            if (!_pendingExecutionResult.ContainsKey(i_Channel))
            {
                return;
            }

            var executionResult = _pendingExecutionResult[i_Channel] as ExecutionResult;
            if (executionResult == null)
            {
                return;
            }

            executionResult.Save(Options.AllReportsFolder);
            var report = new Report();
            var newReport = report.FromExecutionResult(executionResult);
            // BeginInvoke queues the insertion on the UI thread without waiting. The new report is
            // added regardless of the current date window and search text.
            Dispatcher.BeginInvoke(() => { Reports.Insert(0, newReport); } );
            _pendingExecutionResult.Remove(i_Channel);
        }

        private Task OnBeginBroadcast(IEventChannel i_Channel, Task<IExecutionResult> i_Task)
        {
             // Reading Result waits for the execution task to finish before the result is stored.
             _pendingExecutionResult.Add(i_Channel, i_Task.Result);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Searches for the measurement routine named by the barcode adapter. Nothing happens when
        /// the adapter returns no info or an empty name.
        /// </summary>
        private void OnScanBarcode()
        {
            if (!IsBarcodeInfoSupported)
            {
                return;
            }

            IBarcodeMeasurementRoutineInfo barcodeMeasurementRoutineInfo = SupportsBarcodeInfo.GetBarcodeMeasurementRoutineInfo();
            if (barcodeMeasurementRoutineInfo != null && !string.IsNullOrEmpty(barcodeMeasurementRoutineInfo.MeasurementRoutineName))
            {
                // The SearchString setter resets IsSearchExactName to false, so the flag must be
                // set after it and followed by a refresh that uses exact matching.
                SearchString = barcodeMeasurementRoutineInfo.MeasurementRoutineName;
                IsSearchExactName = true;
                Refresh();
            }
        }

        /// <summary>
        /// Logs and returns when the path is not an existing file; otherwise it starts a process
        /// for that path.
        /// </summary>
        private static void OnOpenReportFile(string i_ReportFilePath)
        {
            if (!File.Exists(i_ReportFilePath))
            {
                Logger.Error($"Cannot open {i_ReportFilePath}");
                return;
            }

            Process.Start(i_ReportFilePath);
        }


        /// <summary>
        /// Runs for every created, deleted or renamed name in the folder. Clearing SearchString
        /// refreshes the list through its setter when the stored text actually changes.
        /// </summary>
        private void OnDirectoryChanged(object i_Sender, FileSystemEventArgs i_FileSystemEventArgs)
        {
            SearchString = string.Empty;
        }

        /// <summary>
        /// Rebuilds Reports from disk on a background task. For example, with 7Days selected and
        /// StartDate on day D at 23:59:59, EndDate is day D-7 at 23:59:59. Because only dates are
        /// compared, reports from day D-7 through day D are kept, with both ends inclusive.
        /// </summary>
        private void Refresh()
        {
            // Don't block the ui
            Task.Run(() =>
            {
                try
                {
                    // A refresh that finds the count above two, counting itself, returns at once;
                    // the finally still lowers the count.
                    _refreshCount++;

                    // More the 2 tasks in the queue and there is no point in letting them finish
                    if (_refreshCount > 2)
                    {
                        return;
                    }

                    // Serializes refreshes so that only one enumerates folders and replaces the
                    // list at a time.
                    lock (this)
                    {
                        var reportsList = new List<Report>();
                        var instance = new Report();
                        // Each subfolder name is decoded into a Report. Invalid names are dropped,
                        // and the rest are sorted newest first, which is the order shown.
                        var allReports = new List<Report>(
                            Directory
                                .EnumerateDirectories(Options.AllReportsFolder)
                                .Select(instance.FromEncodedExecutionResultFilename)
                                .Where(i_Report => i_Report.IsValid)
                                .OrderByDescending(i_X => i_X.DateTime));

                        // Get the date range
                        if (!allReports.Any())
                        {
                            OldestDate = DateTime.Today;
                            NewestDate = DateTime.Today;
                        }
                        else
                        {
                            OldestDate = allReports.Min(i_X => i_X.DateTime);
                            NewestDate = allReports.Max(i_X => i_X.DateTime);
                        }

                        // When StartDate was never set it still holds the default date, so the
                        // window is anchored on the newest report instead.
                        if (StartDate.Date == default(DateTime).Date)
                        {
                            StartDate = NewestDate;
                        }

                        // For AllTime the window reaches back to the oldest report's date instead
                        // of subtracting a span.
                        EndDate = CurrentRange != AllTime ? StartDate.Subtract(CurrentRange.TimeSpan) : OldestDate.Date;

                        // Looking for exact name
                        if (IsSearchExactName)
                        {
                            // Exact mode needs a non-empty search text; with an empty one, no
                            // report matches.
                            foreach (var report in allReports)
                            {
                                if (report.DateTime.Date.CompareTo(StartDate.Date) <= 0 && report.DateTime.Date.CompareTo(EndDate.Date) >= 0 &&
                                    !string.IsNullOrEmpty(SearchString) && report.Name.Equals(SearchString))
                                {
                                    reportsList.Add(report);
                                }
                            }
                        }
                        else
                        {
                            foreach (var report in allReports)
                            {
                                // An empty search text keeps every report in the window; otherwise
                                // the name must contain the text, ignoring case under the current
                                // culture.
                                if (report.DateTime.Date.CompareTo(StartDate.Date) <= 0 && report.DateTime.Date.CompareTo(EndDate.Date) >= 0)
                                {
                                    if (string.IsNullOrEmpty(SearchString) ||
                                        report.Name.IndexOf(SearchString, StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    {
                                        reportsList.Add(report);
                                    }
                                }
                            }
                        }

                        // Invoke waits until the UI thread has replaced the list, so the lock is
                        // held until that replacement is done.
                        Dispatcher.Invoke(() =>
                        {
                            Reports.Clear();
                            foreach (var report in reportsList)
                            {
                                Reports.Add(report);
                            }
                        });
                    }
                }
                finally
                {
                    _refreshCount--;
                }
            });
        }

        /// <summary>
        /// Ensures the reports folder exists and is writable by creating it if needed, then writing
        /// and deleting a small test file. The file name is today's date in invariant format with
        /// slashes and colons removed and the space turned into a dash, giving MMddyyyy-000000.txt.
        /// </summary>
        private void ValidateAllReportFolder()
        {
            try
            {
                if (!Directory.Exists(Options.AllReportsFolder))
                {
                    Directory.CreateDirectory(Options.AllReportsFolder);
                }

                var fileName = DateTime.Today.ToString(CultureInfo.InvariantCulture);
                fileName = fileName.Replace("/", string.Empty);
                fileName = fileName.Replace(":", string.Empty);
                fileName = fileName.Replace(" ", "-");
                var testPath = Path.Combine(Options.AllReportsFolder, fileName + ".txt");
                File.WriteAllText(testPath, "test");
                File.Delete(testPath);
            }
            catch (Exception)
            {
                // Any failure shows an error box with the message, a blank line and the folder
                // path, then asks the backstage to switch to the Settings item.
                var box = new MessageBoxService();
                var message = new StringBuilder();
                message.AppendLine(Resources.ReportsViewModel_FolderInvalidOrAccessDenied_ErrorMessage);
                message.AppendLine(string.Empty);
                message.AppendLine(Options.AllReportsFolder);
                box.ShowError(message.ToString(), Resources.ViewBackstage_AboutView_Inspect_Text);
                Mediator.NotifyColleagues(MediatorMessages.GotoBackstageMenuItem, "Settings");
            }
        }

        /// <summary>
        /// Validates the folder first. The watcher starts only if the folder then exists, and the
        /// list is refreshed in either case.
        /// </summary>
        public override void Load()
        {
            ValidateAllReportFolder();
            if (Directory.Exists(Options.AllReportsFolder))
            {
                Watcher.Path = Options.AllReportsFolder;
                Watcher.EnableRaisingEvents = true;
            }
            Refresh();
        }

        public override void UnLoad()
        {
        }
    }
}
