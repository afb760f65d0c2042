/*
 * Declares a callback type that takes one file node and returns nothing.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using Service.Nodes;

    public delegate void AdapterFileHandler(IFile i_File);
}
