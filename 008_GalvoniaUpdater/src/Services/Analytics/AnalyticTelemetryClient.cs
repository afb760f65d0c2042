/*
 * Sends telemetry to Application Insights in two ways: live events and exceptions go through a
 * client bound to one key, and batches of events are read from a JSON file. UploadCustomAnalytics
 * loads the file through LoadEvents. Then, for each instrumentation configuration, it filters the
 * entries and collapses them by ID with AggregateEvents, turns each aggregate into an event with
 * ToTelemetryEvent, and sends it through a new client bound to that configuration's key.
 * AnalyticService.IsRunning is reset in a finally block, and that block also deletes the file
 * whether or not the upload succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Galvonia.Infrastructure;
using Galvonia.Infrastructure.Logger;
using Galvonia.Updater.Services.Interfaces;
using Galvonia.Updater.Utilities;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Galvonia.Updater.Services.Analytics
{
    public class AnalyticTelemetryClient : ITelemetryClient
    {
        private readonly ILogger _logger;
        private readonly TelemetryClient _client;

        /// <summary>
        /// The logger comes from the IoC container, so the container must be set up before
        /// construction. The key given here is used for all live tracking and exceptions.
        /// </summary>
        public AnalyticTelemetryClient(string i_InstrumentationKey)
        {
            _logger = IoC.Current.Container.GetInstance<ILogger>();
            _client = new TelemetryClient()
                      {
                          Context =
                          {
                              InstrumentationKey = i_InstrumentationKey
                          }
                      };
        }

        #region ITelemetryClient
        /// <summary>
        /// Logs the exception at Error level locally as well as queuing it on the live client.
        /// </summary>
        public void TrackException(Exception i_Exception)
        {
            _logger.LogException(LogLevel.Error,i_Exception.Message,i_Exception);
            _client.TrackException(i_Exception);
        }

        public void TrackEvent(string i_Name,
                               IDictionary<string, string> i_ApplicationInsightsProperties,
                               IDictionary<string, double> i_ApplicationInsightsMeasurements)
        {
            _logger.Trace(i_Name);
            _client.TrackEvent(i_Name, i_ApplicationInsightsProperties, i_ApplicationInsightsMeasurements);
        }

        /// <summary>
        /// Flushes only the live client; the clients created for each key in UploadCustomAnalytics
        /// flush themselves after their batch.
        /// </summary>
        public void Flush()
        {
            _client.Flush();
        }

        public async Task UploadCustomAnalytics(string i_Filename)
        {
            try
            {
                if (File.Exists(i_Filename))
                {
                    _logger.Trace(string.Format("Analytics: Starting Custom Analytics for ({0})",i_Filename));
                    // IsRunning is set only when the file exists, but the finally block clears it
                    // on every path.
                    AnalyticService.IsRunning = true;
                    var start = DateTime.Now;
                    var log = await LoadEvents(i_Filename);
                    _logger.Trace(string.Format("Analytics: {0} logs loaded from {1}",log.Logs?.Count ?? 0,i_Filename));

                    // Returning here still runs the finally block, so the file is deleted and
                    // IsRunning is reset.
                    if (log.InstrumentationKeys == null || log.InstrumentationKeys.Count < 1)
                    {
                        MessageBox.Show("Must have at least one Instrumentation configuration set!",
                                        "Updater Error");
                        return;
                    }

                    foreach (var config in log.InstrumentationKeys)
                    {
                        // Aggregation runs on a worker thread, and ToArray forces the lazy
                        // ordering to run there instead of on the caller's thread.
                        var aggregateList = await Task.Factory.StartNew(() => AggregateEvents(log, config.Type).ToArray());
                        _logger.Trace(string.Format("Analytics: Aggregated {0} ({1}) events to {2}",
                            log.Logs?.Count ?? 0,config.Type, aggregateList.Length));

                        // For the first configuration, span covers loading plus aggregation. For
                        // later configurations it measures from the reset of start below, after
                        // the previous configuration's load request.
                        var span = DateTime.Now - start;
                        var analytics = new TelemetryClient
                                        {
                                            Context =
                                            {
                                                InstrumentationKey = config.InstrumentationKey
                                            }
                                        };

                        // Records the load and aggregation phase as a request with code 200 and
                        // success true, named with the pretty-printed file size and the aggregate
                        // count.
                        analytics.TrackRequest(
                            string.Format("Loaded and created aggregates {0} ({1})",
                                        new FileInfo(i_Filename).Length.ToPrettySize(), aggregateList.Count()),
                            DateTime.Now, span,
                            "200", true);

                        start = DateTime.Now;
                        var failedCount = 0;
                        if (aggregateList.Length > 0)
                        {
                            _logger.Trace($"Analytics: Starting upload of {aggregateList.Length} ({config.Type}) events");
                            // Events are sent on a worker thread. An exception on one event is
                            // counted and written to the console without stopping the rest, and
                            // the client is flushed once at the end.
                            await Task.Factory.StartNew(() =>
                                                        {
                                                            foreach (var analytic in aggregateList)
                                                            {
                                                                try
                                                                {
                                                                    analytics.TrackEvent(ToTelemetryEvent(analytic, log));
                                                                }
                                                                catch (Exception e)
                                                                {
                                                                    failedCount++;
                                                                    Console.WriteLine(e);
                                                                }
                                                            }
                                                            analytics.Flush();
                                                        });
                            span = DateTime.Now - start;

                            // The failure count goes in a separate request that is sent only when
                            // at least one event failed. The "Sent Analytics" request is sent
                            // either way, with the same span.
                            if (failedCount > 0)
                            {
                                analytics.TrackRequest($"Failed TrackEvent Count({failedCount})",DateTime.Now,span,"200",true);
                            }
                            analytics.TrackRequest("Sent Analytics", DateTime.Now, span, "200", true);
                            _logger.Trace($"Analytics: ({config.Type}) Uploads complete");
                        }
                    }
                }
                else
                {
                    var m = string.Format("The specified Custom Analytics File ({0}) does not exist or is missing",i_Filename);
                    _logger.Trace(m);
                    MessageBox.Show(m, "Updater Error");
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a JSON parse error in LoadEvents, is logged and reported
                // through the live client and is not passed to the caller.
                _logger.LogException(LogLevel.Error, e.Message, e);
                this.TrackException(e);
            }
            finally
            {
                // Deletion has its own try, so a file that cannot be deleted still lets IsRunning
                // be reset.
                try
                {
                    if (File.Exists(i_Filename))
                        File.Delete(i_Filename);
                }
                catch (Exception e)
                {
                    _logger.LogException(LogLevel.Error, e.Message, e);
                    this.TrackException(e);
                }
                AnalyticService.IsRunning = false;
            }


        }
        #endregion

        /// <summary>
        /// Keeps entries of the given type, compared case-insensitively, or every entry when type
        /// is null, empty or "*". It then keeps the first entry for each ID, sets its EventCount to
        /// the number of entries sharing that ID, and orders by that count, highest first. For
        /// example, entries A, B, A give A with count 2, then B with count 1. The kept entries are
        /// the same objects as in log.Logs, so EventCount is overwritten in place. A null Logs
        /// yields an empty result, and a null ID makes ToDictionary throw.
        /// </summary>
        private IEnumerable<AnalyticEvent> AggregateEvents(AnalyticLogFile log, string type)
        {
            var results = new AnalyticEvent[0];

            if (type.IsNullOrEmpty() || type == "*")
            {
                if (log.Logs != null)
                    results = log.Logs.Select(s => s).ToArray();
            }
    
            else
            {
                if (log.Logs != null)
                    results = log.Logs.Where(x => string.Equals(x.Type, type, StringComparison.InvariantCultureIgnoreCase))
                             .ToArray();
            }

            var eventCounts = results.GroupBy(w => w.ID).ToDictionary(g => g.Key, g => g.Count());

            var list = results.GroupBy(x => x.ID).Select(y => y.First()).ToArray();

            foreach (var item in list)
            {
                item.EventCount = eventCounts[item.ID];
            }

            return list.OrderByDescending(x => x.EventCount);
        }

        /// <summary>
        /// Names the event Type:ID; for example, type Click and ID Save give "Click:Save". It
        /// copies every file-level property, then adds Description, Id and the "Event Count"
        /// metric. A null Properties on the file throws while enumerating, and the upload loop
        /// counts that as a failed event.
        /// </summary>
        private EventTelemetry ToTelemetryEvent(AnalyticEvent i_Event, AnalyticLogFile i_Log)
        {
            var telemetry = new EventTelemetry($"{i_Event.Type}:{i_Event.ID}");
            foreach (var keyValue in i_Log.Properties)
            {
                telemetry.Properties.Add(keyValue);
            }
            telemetry.Properties.Add("Description", i_Event.Description);
            telemetry.Properties.Add("Id", i_Event.ID);
            telemetry.Metrics.Add("Event Count", i_Event.EventCount);

            return telemetry;
        }

        /// <summary>
        /// Reads the whole file as text asynchronously and closes the reader before the parsed
        /// result reaches the caller.
        /// </summary>
        private async Task<AnalyticLogFile> LoadEvents(string i_Filename)
        {
            using (var reader = new StreamReader(i_Filename))
            {
                var json = await reader.ReadToEndAsync();
                return JsonSerializationHelper.FromJson<AnalyticLogFile>(json,true, false, null);
            }
        }
    }
}
