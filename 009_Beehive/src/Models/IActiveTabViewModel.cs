using Honeycomb.Sdk.v1_2.Adapter.Home;

namespace Beehive.Models
{
    /// <summary>
    /// The home element that the home tab shows.
    /// </summary>
    public interface IActiveTabViewModel
    {
        /// <summary>
        /// Raised when a home element content becomes the active element.
        /// </summary>
        event ActiveServiceUpdatedEvent ActiveElementUpdated;

        /// <summary>
        /// The active home element.
        /// </summary>
        IHomeElement ActiveElement { get; set; }
    }
}
