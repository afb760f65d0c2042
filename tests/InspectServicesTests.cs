/*
 * Tests settings migration and backup and restore against files written into a temporary folder
 * for each instance. Write creates any missing subfolders, writes the file and returns its full
 * path. The migration test replaces three pieces of global state (the default settings provider,
 * MigrateSettings.PreviousValidVersion and XDG_DATA_HOME) and restores all three in finally, so
 * the other tests in the collection see them unchanged. The backup test calls CopySettings and the
 * add-on list helpers in the order a backup and then a restore use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Beehive.Models;
using Beehive.Views.FirstRunWindow.Models;
using Galvonia.UniversalSettings;
using Xunit;

namespace Inspect.Tests
{
    // Inspect's services log to the user's Inspect folder, which the collection's fixture keeps as it was.
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectServicesTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "InspectServicesTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Write(string i_Folder, string i_File, string i_Text)
        {
            string path = Path.Combine(_folder, i_Folder, i_File);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, i_Text);
            return path;
        }

        [Fact]
        public void Migrate_CopiesThePreviousVersionsSettings_AndReadsThem()
        {
            XmlSettingsProvider original = Settings.GetProvider(Settings.DefaultSection);
            // On Unix, .NET resolves LocalApplicationData from XDG_DATA_HOME, so the value is
            // saved here and put back in finally.
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string previousVersion = MigrateSettings.PreviousValidVersion;
            // The migration's destination, where the new provider keeps Settings.xml.
            string target = Path.Combine(_folder, "Settings");
            try
            {
                // The previous version's user folder (LocalApplicationData\Corvale\Inspect\<version>).
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
                MigrateSettings.PreviousValidVersion = "0.9";
                Write("Corvale\\Inspect\\0.9", "Settings.xml", "<Settings><Section Name=\"Settings\"><Value Key=\"Language\">de</Value></Section></Settings>");
                Write("Corvale\\Inspect\\0.9", "Favorites.xml", "old");
                Write(Path.Combine("Corvale\\Inspect\\0.9", "Playlists"), "Line 1.xml", "<RoutineSet />");
                // A Favorites.xml that already exists at the destination; the assertion below
                // shows migration does not overwrite it with the older file.
                string favorites = Write("Settings", "Favorites.xml", "new");

                // Replaces the default section's provider with one backed by target's
                // Settings.xml, so both the reads and writes of Migrate and the assertions use the
                // temporary folder.
                Settings.AddProvider(new XmlSettingsProvider { Name = Settings.DefaultSection, Repository = new LocalRepository(target, "", "Settings.xml", Scope.User) });
                Settings.Set("SettingsPath", target);

                MigrateSettings.Migrate();

                Assert.Equal("de", Settings.Get<string>("Language"));
                // SettingsPath keeps the new target, not the previous version's value.
                Assert.Equal(target, Settings.Get<string>("SettingsPath"));
                Assert.Equal("new", File.ReadAllText(favorites));
                Assert.True(File.Exists(Path.Combine(target, "Playlists", "Line 1.xml")));
                // The migrated settings are written back to the file, SettingsPath included.
                Assert.Contains("SettingsPath", File.ReadAllText(Path.Combine(target, "Settings.xml")));
            }
            finally
            {
                Settings.AddProvider(original);
                MigrateSettings.PreviousValidVersion = previousVersion;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
        }

        [Fact]
        public void BackupAndRestore_OfTheSettingsAndTheAddOnList()
        {
            string settings = Path.Combine(_folder, "Settings");
            string backup = Path.Combine(_folder, "Backup", "BackupSettings");
            string settingsFile = Write("Settings", "Settings.xml", "<Settings />");
            Write(Path.Combine("Settings", "Playlists"), "Line 1.xml", "<RoutineSet />");
            // Not a settings file; the assertion after the backup shows CopySettings skips it.
            Write("Settings", "notes.txt", "not a setting");

            // What BackupRestoreService.Backup does with them.
            using (var log = new StreamWriter(Path.Combine(_folder, "Backup.log")))
            {
                // The using block closes the log before the test continues.
                MigrateSettings.CopySettings(settings, backup, true, true, log);
            }
            MigrateSettings.BackupInstalledAddOns(backup, new List<string> { "Adapter.Service.Recent", "Adapter.Service.Playlist" });
            Assert.False(File.Exists(Path.Combine(backup, "notes.txt")));

            File.WriteAllText(settingsFile, "changed");
            // Simulates losing settings after the backup.
            Directory.Delete(Path.Combine(settings, "Playlists"), true);

            // What BackupRestoreService.Restore does with them.
            MigrateSettings.CopySettings(backup, settings, true, true);
            var localSet = new InstallSet { Packages = new List<string> { "Adapter.Application.PcDmis" } };
            // The parent folder holds no add-on list, so the packages stay as they were.
            MigrateSettings.RestoreInstalledAddOns(Path.GetDirectoryName(backup), localSet);
            Assert.Equal(new[] { "Adapter.Application.PcDmis" }, localSet.Packages);
            // From the backup folder, the saved list replaces Packages rather than being merged
            // with it: the previous entry is gone.
            MigrateSettings.RestoreInstalledAddOns(backup, localSet);

            Assert.Equal("<Settings />", File.ReadAllText(settingsFile));
            Assert.True(File.Exists(Path.Combine(settings, "Playlists", "Line 1.xml")));
            Assert.Equal(new[] { "Adapter.Service.Recent", "Adapter.Service.Playlist" }, localSet.Packages);
        }
    }
}
