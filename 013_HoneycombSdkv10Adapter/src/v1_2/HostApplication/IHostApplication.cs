/*
 * Host application contract that adds no members to IHostApplicationInfo.
 */
namespace Honeycomb.Sdk.v1_2.HostApplication
{
    public interface IHostApplication : IHostApplicationInfo
    {
    }
}
