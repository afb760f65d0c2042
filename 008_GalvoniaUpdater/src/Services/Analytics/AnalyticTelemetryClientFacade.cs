/*
 * An ITelemetryClient that only writes exception messages and event names to the console.
 * Properties and measurements are ignored, Flush does nothing, and UploadCustomAnalytics reads no
 * file and returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvonia.Updater.Services.Interfaces;

namespace Galvonia.Updater.Services.Analytics
{
    public class AnalyticTelemetryClientFacade : ITelemetryClient
    {
        public void TrackException(Exception i_Exception)
        {
            Console.WriteLine(i_Exception.Message);
        }

        public void TrackEvent(string i_Name,
                               IDictionary<string, string> i_ApplicationInsightsProperties,
                               IDictionary<string, double> i_ApplicationInsightsMeasurements)
        {
            Console.WriteLine(i_Name);
        }

        public void Flush()
        {
        }

        public Task UploadCustomAnalytics(string i_Filename)
        {
            return null;
        }
    }
}
