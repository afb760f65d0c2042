/*
 * Lists security message identifiers, numbered 0 to 3 in declared order.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Messages {
    public enum MessageSecurity
    {
        ScopeChanged,
        RequestReinitialize,
        Close,
        UnitsChanged,
    }
}
