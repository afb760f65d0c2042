using System;

namespace Beehive.Views.BackstageViews.ReportsView.Models
{
    /// <summary>
    /// How far back from the start date the reports view lists reports.
    /// </summary>
    public class ReportRange
    {
        /// <summary>
        /// The name shown.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The name kept in the settings.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// The length of the range.
        /// </summary>
        public TimeSpan TimeSpan { get; set; }
    }
}
