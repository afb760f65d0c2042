/*
 * Ties a keyword to a path and an ICommand.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Notification
{
    using System.Windows.Input;

    public interface INotificationLink
    {
        string Keyword { get; set; }
        string Path { get; set; }
        ICommand Command { get; set; }
    }
}
