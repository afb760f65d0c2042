/*
 * Adds a settable progress status to the title and message inherited from ProgressMessageBase.
 */
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions;

namespace Beehive.Models
{
    public class ProgressMessage : ProgressMessageBase, IProgressStatus
    {
        #region Implementation of IProgressStatus

        public ProgressStatus Status { get; set; }

        #endregion
    }
}
