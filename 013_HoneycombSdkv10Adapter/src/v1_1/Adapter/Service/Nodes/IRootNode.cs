/*
 * Combines the parent service, container, thumbnail and node contracts without adding members.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.Service.Nodes
{
    using v1_0.Adapter.Service;
    using v1_0.Adapter.Service.Nodes;

    public interface IRootNode : IParentService, IContainer, IHasThumbnail, INode
    {
    }
}
