/*
 * Icon button for an embedded view. Name, tooltip, path data and ordering weight are strings, and
 * two actions run on activation and deactivation; either action may be unset.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.View.Embedded
{
    using System;

    public interface IEmbeddedContentViewButton
    {
        String IconName { get; set; }
        String IconToolTip { get; set; }
        String IconPathData { get; set; }
        String OrderByWeight { get; set; }
        Action OnIconActivatedAction { get; set; }
        Action OnIconDeactivatedAction { get; set; }
    }
}
