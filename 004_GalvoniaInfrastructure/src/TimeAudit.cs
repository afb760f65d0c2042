using Galvonia.Infrastructure.Logger;

namespace Galvonia.Infrastructure
{
    /// <summary>
    /// Where time audits are logged; the program sets the logger when it starts.
    /// </summary>
    public static class TimeAudit
    {
        /// <summary>
        /// The logger of the time audits.
        /// </summary>
        public static ILogger Logger { get; set; }
    }
}
