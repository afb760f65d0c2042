using System;
using System.IO;
using System.Xml.Serialization;
using NLog;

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
    }
}
