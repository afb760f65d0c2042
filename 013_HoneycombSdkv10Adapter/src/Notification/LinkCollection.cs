using System.Collections.Generic;

namespace Honeycomb.Sdk.v1_0.Adapter.Notification {
    /// <summary>
    /// Links can be arbitrarily inserted into text notifications by exploiting the following markup. The '##' in
    /// the markup is guaranteed unique as they are escaped double ##.
    ///
    /// ##e##some string here##/e## (equals text link for string of length 'some string here'.)
    /// ##u##link address##/e## (text represents link, hidden from user)
    /// ##i##image address##/i## (displays clickable image)
    /// </summary>
    public class LinkCollection {
        /// <summary>
        /// Text that might contain links but does not need to.
        /// </summary>
        public string OriginalText { get; set; }
        /// <summary>
        /// List of links that are inserted in the text.
        /// </summary>
        public List<INotificationLink> Links { get; set; }
        /// <summary>
        /// The notification for which we are constructing the links.
        /// </summary>
        public INotification Notification { get; set; }
        /// <summary>
        /// Links starts empty rather than null, so callers can add to it at once. OriginalText and
        /// Notification stay null until they are set.
        /// </summary>
        public LinkCollection() {
            Links = new List<INotificationLink>();
        }

    }
}
