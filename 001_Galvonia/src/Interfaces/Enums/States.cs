namespace Galvonia.Interfaces.Enums
{
    /// <summary>
    /// States of a view; a view goes to the visual state of the same name.
    /// </summary>
    public enum States
    {
        Idle,
        Normal,
        Content,
        Default,
        Loggedout,
        Login
    }
}
