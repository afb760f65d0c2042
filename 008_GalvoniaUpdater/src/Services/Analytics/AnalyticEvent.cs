/*
 * One entry of a custom analytics log. EventCount is set later, when entries with the same ID are
 * grouped.
 */
namespace Galvonia.Updater.Services.Analytics
{
    public class AnalyticEvent
    {
        public string Date { get; set; }
        public string Time { get; set; }
        public string Type { get; set; }
        public string ID { get; set; }
        public string Description { get; set; }
        public int EventCount { get; set; }
    }
}
