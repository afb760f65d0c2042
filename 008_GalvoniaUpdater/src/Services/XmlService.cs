/*
 * Opens a file, deserializes its XML into the requested type with XmlSerializer, and closes the
 * file afterward. Any read or parse error propagates to the caller.
 */
using System.IO;
using System.Xml.Serialization;

namespace Galvonia.Updater.Services
{
    public static class XmlService
    {
        public static T Deserialize<T>(string i_Filename)
        {
            var xmlSerializer = new XmlSerializer(typeof (T));
            using (var streamReader = new StreamReader(i_Filename))
                return (T) xmlSerializer.Deserialize(streamReader);
        }
    }
}
