// Stand-in for the licence server that Inspect asks for a licence, which cannot be had. It grants nothing: every
// request is refused, whatever the server, the product or the settings.
namespace LicenseClient
{
    /// <summary>
    /// The licence server's side of the licence check.
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>
        /// Asks the licence server at i_Server for a licence of i_Product.
        /// </summary>
        /// <returns>Whether the server grants it: never.</returns>
        public static bool RequestLicense(string i_Server, string i_Product)
        {
            return false;
        }
    }
}
