/*
 * Tests of Galvonia's settings store and language service. The settings test points the default
 * section and a "SettingsAccess" section at XML files in a new temp folder. It writes values of
 * several kinds, saves, makes changes after the save, reloads, and checks what the reload gives
 * back. Settings is static and per process, so the finally block puts the earlier default provider
 * back and deletes the folder.
 */
using System;
using System.IO;
using Galvonia.Services.Services;
using Galvonia.UniversalSettings;
using Xunit;

namespace Inspect.Tests
{
    public class GalvoniaServicesTests
    {
        /// <summary>
        /// Static, so the expression overloads of Set and Get can read the property's name and
        /// value.
        /// </summary>
        private static double Width { get; set; } = 812.5;

        [Fact]
        public void Settings_SurviveASaveAndAReload_BySectionAndProvider()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Kept so the finally block can restore the provider that was in use before the test.
            XmlSettingsProvider original = Settings.GetProvider(Settings.DefaultSection);
            try
            {
                Settings.AddProvider(new XmlSettingsProvider { Name = Settings.DefaultSection, Repository = new LocalRepository(folder, "Inspect", "Settings.xml", Scope.User) });
                Settings.AddProvider(new XmlSettingsProvider { Name = "SettingsAccess", Repository = new LocalRepository(folder, "Inspect", "SettingsAccess.xml", Scope.User) });
                Settings.Set("Language", "de");
                // Stored under the property's name with its current value, 812.5.
                Settings.Set(() => Width);
                Settings.Set("WindowState", DayOfWeek.Friday.ToString());
                Settings.Set("Theme", (int)DayOfWeek.Monday);
                Settings.Set("Adapters", "AdapterFeedUrl", "http://localhost/feed");
                Settings.Set("SettingsAccess", "ReportsFolder", true);
                Settings.Set("AdapterPath", "old");
                // Removed before the save, so the reload reads null for AdapterPath.
                Settings.Remove("Settings", "AdapterPath");
                Settings.Save();
                // Both changes come after the save: the reload drops "Unsaved", and Width is read
                // back from the store as 812.5, not 0.
                Settings.Set("Unsaved", 1);
                Width = 0;

                Settings.Load();

                Assert.Equal("de", Settings.Get("Language", "en"));
                Assert.Equal(812.5, Settings.Get(() => Width, 800.0));
                Assert.Equal(DayOfWeek.Friday, Settings.Get("WindowState", DayOfWeek.Sunday));
                // Stored as the int of Monday and read back as the enum.
                Assert.Equal(DayOfWeek.Monday, Settings.Get<DayOfWeek>("Theme"));
                Assert.Equal("http://localhost/feed", Settings.Get<string>("Adapters", "AdapterFeedUrl", null));
                // Written only under "Adapters", so the default section has no AdapterFeedUrl.
                Assert.Null(Settings.Get<string>("AdapterFeedUrl"));
                Assert.True(Settings.Get("SettingsAccess", "ReportsFolder", false));
                // The SettingsAccess value is written to that provider's own file, not into
                // Settings.xml.
                Assert.DoesNotContain("ReportsFolder", File.ReadAllText(Path.Combine(folder, "Inspect", "Settings.xml")));
                Assert.Null(Settings.Get<string>("AdapterPath"));
                Assert.Equal(0, Settings.Get("Unsaved", 0));
                // "de" is not an int, so Get returns the given default, 3.
                Assert.Equal(3, Settings.Get("Language", 3));
            }
            finally
            {
                Settings.AddProvider(original);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LanguageService_KeepsAKnownCode_AndFallsBackToEnglish()
        {
            var english = LanguageService.GetValidLanguage("en");

            Assert.Equal("en", english.CultureInfo.Name);
            Assert.Same(english, LanguageService.AvailableLanguages[0]);
            // An unknown code, like an empty one, yields the same English object that heads
            // AvailableLanguages.
            Assert.Same(english, LanguageService.GetValidLanguage("xx-Unknown"));
            Assert.Same(english, LanguageService.GetValidLanguage(string.Empty));
        }
    }
}
