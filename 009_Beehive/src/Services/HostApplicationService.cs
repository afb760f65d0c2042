/*
 * Each read of HostApp builds a new HostApplication and stores it in _app.
 */
using Beehive.Models;
using Honeycomb.Sdk.v1_2.HostApplication;


namespace Beehive.Services
{
    public static class HostApplicationService
    {
        private static IHostApplication _app;
        public static IHostApplication HostApp
        {
            get
            {
                _app = new HostApplication();
                return _app;
            }
        }
    }
}
