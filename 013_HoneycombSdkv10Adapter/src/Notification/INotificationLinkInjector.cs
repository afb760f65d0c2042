/*
 * Lets an adapter detect links in a LinkCollection. The call is synchronous and returns nothing,
 * so results can come back only through the packet or the progress sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    using System;
    using System.Threading;

    using Application.Progress;

    public interface INotificationLinkInjector : IAdapter
    {
        void DetectLinks(LinkCollection i_Packet, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
