/*
 * Delegate type for handlers that receive a sender and home element content.
 */
namespace Honeycomb.Sdk.v1_2.Adapter.Home
{
    public delegate void ActiveServiceUpdatedEvent(object i_Sender, IHomeElementContent i_Content);
}
