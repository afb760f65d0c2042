namespace SimplePlanXmlFile.Properties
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
                    resourceMan = new ResourceManager("SimplePlanXmlFile.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for lookups.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        ///   Looks up a localized string similar to Axis out of range.
        /// </summary>
        internal static string SimplePlanFile_AxisOutOfRange_Message
        {
            get { return ResourceManager.GetString("SimplePlanFile_AxisOutOfRange_Message", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsupported feature control frame type.
        /// </summary>
        internal static string SimplePlanFile_UnsupportedFCFType_Message
        {
            get { return ResourceManager.GetString("SimplePlanFile_UnsupportedFCFType_Message", Culture); }
        }
    }
}
