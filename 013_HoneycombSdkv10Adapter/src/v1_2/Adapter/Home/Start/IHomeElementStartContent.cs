/*
 * Empty marker interface; implementers gain no members by declaring it.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Home.Start
{
    public interface IHomeElementStartContent
    {
    }
}
