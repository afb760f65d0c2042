/*
 * Declares a per-node check and a per-node execution, each taking one INode.
 */
namespace Honeycomb.Sdk.v1_1.Adapter.View.Embedded
{
    using v1_0.Adapter.Service.Nodes;

    public interface IEmbeddedTileImmediateAction
    {
        bool CanExecute(INode i_Node);
        void Execute(INode i_Node);
    }
}
