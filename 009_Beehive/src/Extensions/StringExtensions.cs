using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using NLog;
using NuGet;

namespace Beehive.Extensions
{
    public static class StringExtensions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writes i_Object as XML.
        /// </summary>
        /// <returns>The XML, or an empty string when i_Object cannot be written.</returns>
        public static string ObjectToXml<T>(this T i_Object)
        {
            try
            {
                using (var writer = new StringWriter())
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, i_Object);
                    return writer.ToString();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads a T from the XML i_Xml.
        /// </summary>
        /// <returns>The object, or the default of T when i_Xml holds none.</returns>
        public static T XmlToObject<T>(this string i_Xml)
        {
            try
            {
                using (var reader = new StringReader(i_Xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return default(T);
            }
        }

        /// <summary>
        /// Whether a package with the tags i_Tags runs with the dependency: a tag "&lt;name&gt;:&lt;version&gt;" names the
        /// version of the dependency that the package was built with, which must have the same major version and not be
        /// newer. A package whose tags name no version of the dependency is taken as compatible.
        /// </summary>
        public static bool CompatibleWith(this string i_Tags, AssemblyDependency i_Dependency)
        {
            string prefix = i_Dependency.Name + ":";
            string tag = (i_Tags ?? string.Empty).Split(" ,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                                                 .FirstOrDefault(i_Tag => i_Tag.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            if (tag == null)
            {
                return true;
            }

            return SemanticVersion.TryParse(tag.Substring(prefix.Length), out SemanticVersion version) &&
                   version.Version.Major == i_Dependency.Version.Version.Major && version <= i_Dependency.Version;
        }
    }
}
