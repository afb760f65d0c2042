using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Galvonia.Services.Models;

namespace Galvonia.Services.Services
{
    /// <summary>
    /// The languages the application is translated into: English, and each culture folder beside the application
    /// that holds a satellite assembly of the entry assembly.
    /// </summary>
    public static class LanguageService
    {
        #region Properties

        /// <summary>
        /// The available languages, English first.
        /// </summary>
        public static List<Language> AvailableLanguages { get; } = FindLanguages();

        /// <summary>
        /// The available language of the current UI culture, else of its neutral culture, else English.
        /// </summary>
        public static Language CurrentLanguage => AvailableLanguages.FirstOrDefault(i_Language => string.Equals(i_Language.Code, CultureInfo.CurrentUICulture.Name, StringComparison.OrdinalIgnoreCase)) ?? GetValidLanguage(CultureInfo.CurrentUICulture.Parent.Name);

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the available language of the given code, else English.
        /// </summary>
        public static Language GetValidLanguage(string i_Code)
        {
            // FindLanguages always puts English at index 0, so this fallback never meets an empty
            // list.
            return AvailableLanguages.FirstOrDefault(i_Language => string.Equals(i_Language.Code, i_Code, StringComparison.OrdinalIgnoreCase)) ?? AvailableLanguages[0];
        }

        #endregion

        #region Private Methods

        private static List<Language> FindLanguages()
        {
            var languages = new List<Language> { new Language("en") };
            // Without an entry assembly the name becomes just ".resources.dll".
            string satellite = Assembly.GetEntryAssembly()?.GetName().Name + ".resources.dll";
            // Only folders named like a known culture count, with case ignored as Windows folder
            // names are.
            var cultures = new HashSet<string>(CultureInfo.GetCultures(CultureTypes.AllCultures).Select(i_Culture => i_Culture.Name), StringComparer.OrdinalIgnoreCase);
            // Sorted so the languages after English keep the same order on every start.
            foreach (string folder in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory).OrderBy(i_Folder => i_Folder))
            {
                string code = Path.GetFileName(folder);
                if (cultures.Contains(code) && File.Exists(Path.Combine(folder, satellite)))
                {
                    languages.Add(new Language(code));
                }
            }

            return languages;
        }

        #endregion
    }
}
