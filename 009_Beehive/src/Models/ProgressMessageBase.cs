/*
 * Settable IProgressMessage holding a title and message text; ProgressMessage extends it with a
 * status.
 */
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;

namespace Beehive.Models
{
    public class ProgressMessageBase : IProgressMessage
    {
        #region Implementation of IProgressMessage

        public string Title { get; set; }

        public string Message { get; set; }

        #endregion
    }
}
