/*
 * Shape of the custom analytics JSON file: a key for each type, properties shared by every event,
 * and the raw entries.
 */
using System.Collections.Generic;

namespace Galvonia.Updater.Services.Analytics
{
    public class AnalyticLogFile
    {
        public List<AnalyticInstrumentationConfig> InstrumentationKeys { get; set; }
        public Dictionary<string, string> Properties { get; set; }
        public List<AnalyticEvent> Logs { get; set; }
    }
}
