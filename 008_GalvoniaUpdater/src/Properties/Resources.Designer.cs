namespace Galvonia.Updater.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class for looking up the messages in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        ///   The cached ResourceManager instance used by this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Galvonia.Updater.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for lookups.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        ///   Looks up a localized string similar to This build is not supported by the update server.
        /// </summary>
        internal static string MainWindow_BuildNotSupported
        {
            get { return ResourceManager.GetString("MainWindow_BuildNotSupported", Culture); }
        }
    }
}
