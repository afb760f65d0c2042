namespace Honeycomb.Sdk.v1_0.Adapter.Security
{
    using Service.Nodes;

    /// <summary>
    /// The permission to take the action <typeparamref name="TAction"/> on nodes of type <typeparamref name="TNode"/>;
    /// a security service tells them apart by their type.
    /// </summary>
    public class PermissionFactory<TAction, TNode> : IPermission where TNode : INode
    {
        private static readonly PermissionFactory<TAction, TNode> Permission = new PermissionFactory<TAction, TNode>();

        private PermissionFactory()
        {
        }

        public static IPermission Get()
        {
            return Permission;
        }
    }
}
