using System;
using NLog;

namespace Beehive.Helpers
{
    /// <summary>
    /// The licence check of Inspect: the licence server that the general options name must grant Inspect a licence.
    /// </summary>
    public static class HexLicense
    {
        private const string Product = "Inspect";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Whether the licence server granted the licence at the last <see cref="LicenseInitialize"/>.
        /// </summary>
        public static bool IsLicensed { get; private set; }

        /// <summary>
        /// Asks the licence server i_LicenseServer for the licence.
        /// </summary>
        public static void LicenseInitialize(string i_LicenseServer)
        {
            IsLicensed = false;

            if (string.IsNullOrWhiteSpace(i_LicenseServer))
            {
                return;
            }

            try
            {
                IsLicensed = LicenseClient.LicenseServer.RequestLicense(i_LicenseServer, Product);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
