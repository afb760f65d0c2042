using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Galvonia.Updater.Utilities
{
    /// <summary>
    /// Reads objects from JSON text.
    /// </summary>
    public static class JsonSerializationHelper
    {
        /// <summary>
        /// Deserializes the JSON text to a <typeparamref name="T"/>.
        /// </summary>
        /// <param name="i_Json">The JSON text.</param>
        /// <param name="i_IgnoreMissingMembers">Whether members the type does not have are skipped (else an error).</param>
        /// <param name="i_UseTypeNames">Whether "$type" names in the text choose the types.</param>
        /// <param name="i_Converters">Converters to use, or null.</param>
        public static T FromJson<T>(string i_Json, bool i_IgnoreMissingMembers, bool i_UseTypeNames, IEnumerable<JsonConverter> i_Converters)
        {
            var settings = new JsonSerializerSettings
                           {
                               MissingMemberHandling = i_IgnoreMissingMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
                               TypeNameHandling = i_UseTypeNames ? TypeNameHandling.Auto : TypeNameHandling.None
                           };
            if (i_Converters != null)
                settings.Converters = i_Converters.ToList();

            return JsonConvert.DeserializeObject<T>(i_Json, settings);
        }
    }
}
