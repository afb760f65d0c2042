namespace Honeycomb.Shared.Classes
{
    /// <summary>
    /// The message sent when the user changes the measure unit (MessageSecurity.UnitsChanged).
    /// </summary>
    public class UnitsChanged
    {
    }
}
