/*
 * Records exceptions and named events with optional string properties and numeric measurements.
 * Also flushes, and asynchronously uploads a custom analytics file.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvonia.Updater.Services.Interfaces
{
    public interface ITelemetryClient
    {
        void TrackException(Exception i_Exception);

        void TrackEvent(string i_Name, IDictionary<string, string> i_ApplicationInsightsProperties = null, IDictionary<string, double> i_ApplicationInsightsMeasurements = null);

        void Flush();

        Task UploadCustomAnalytics(string i_Filename);
    }

}
