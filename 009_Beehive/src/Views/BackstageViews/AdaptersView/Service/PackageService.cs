/*
 * Builds the adapter lists shown to the user from a NuGet repository and the local install folder.
 * The results feed each other: LoadAllPackages produces the catalog, and LoadInstalledPackages
 * marks its installed entries, records available updates and appends local-only packages to that
 * same list. LoadAvailablePackages and LoadUpdateAvailablePackages only read those lists and
 * flags, so the update list is empty until LoadInstalledPackages has set UpdatedPackage. Apart
 * from the logger, no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Beehive.Extensions;
using Beehive.Views.BackstageViews.AdaptersView.Models;
using Galvonia.UniversalSettings;
using Settings = Galvonia.UniversalSettings.Settings;
using NLog;
using NuGet;

namespace Beehive.Views.BackstageViews.AdaptersView.Service
{
    public static class PackageService
    {
        /// <remarks>
        ///     It made sense to put PackageService class static for these reasons but it's not a requirement:
        ///     1) There's clearly no state involved in the operations done by the PackageService class.
        ///     The PackageService class holds its utility functions together. So for that reason its making
        ///     more sense to 'share' that functionality through static context.
        ///     2) With PackageService as static it also makes it possible for us to use extension methods nicely
        ///     in ViewModels.
        /// </remarks>

        #region Static Fields and Constants

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Runs the query on a thread-pool thread and keeps only packages whose tags CompatibleWith
        /// accepts against a Honeycomb dependency at the loaded IAdapter assembly version; any
        /// exception is logged as fatal, and the method then returns null instead of a list.
        /// </summary>
        public static async Task<List<PackageViewModel>> LoadAllPackages(AggregateRepository i_PackageRepository)
        {
            List<PackageViewModel> list = null;

            await Task.Run(() =>
            {
                try
                {
                    var query = i_PackageRepository
                        .GetPackages()
                        .Where(i_X => i_X.Tags.CompatibleWith(
                            new AssemblyDependency("Honeycomb", typeof(Honeycomb.Sdk.v1_0.IAdapter)
                                .Assembly.GetName().Version)));

                    list = PackageViewModelExtensions.FromIQueryable(query);
                }
                catch (Exception e)
                {
                    Logger.Fatal(e);
                }
            });

            return list;
        }

        /// <summary>
        /// Keeps the highest version per Id, then removes every Id that is installed, whatever its
        /// version; e.g. catalog A 1.0, A 2.0, B 1.0 with A 1.0 installed gives just B 1.0.
        /// </summary>
        public static ObservableCollection<PackageViewModel> LoadAvailablePackages(
            IEnumerable<PackageViewModel> i_AllPackages,
            IEnumerable<PackageViewModel> i_InstalledPackages)
        {
            // these are available packages not installedpackages
            return PackageViewModelExtensions.FromIEnumerable(i_AllPackages.DistinctLastPackages()
                .Except(i_InstalledPackages, new PackageViewModelIdComparer()));
        }

        public static ObservableCollection<PackageViewModel> LoadUpdateAvailablePackages(
            ObservableCollection<PackageViewModel> i_InstalledPackages)
        {
            var updatePackages = new ObservableCollection<PackageViewModel>();
            foreach (var installedPackage in i_InstalledPackages)
            {
                // Null entries are skipped; a package counts only when UpdatedPackage was set,
                // which LoadInstalledPackages does.
                if (installedPackage != null && installedPackage.IsUpdateAvailable)
                {
                    updatePackages.Add(installedPackage);
                }
            }
            return updatePackages;
        }

        public static ObservableCollection<PackageViewModel> LoadInstalledPackages(
            List<PackageViewModel> i_AllPackages)
        {
            var installedPackages = new ObservableCollection<PackageViewModel>();
            var activePath = Settings.Get<string>("adapterActivePath");
            // A missing setting or folder leaves the result empty; subfolders are searched too.
            if (Directory.Exists(activePath))
            {
                foreach (var nupkgPath in Directory.GetFiles(activePath, "*.nupkg", SearchOption.AllDirectories))
                {
                    try
                    {
                        var installedInstance = new ZipPackage(nupkgPath);

                        // First tries an exact Id and version match in the catalog; that catalog
                        // entry is marked installed and given its newest higher version, so the
                        // catalog and installed lists share the same object.
                        var pkgViewModel = i_AllPackages.Find(installedInstance);
                        if (pkgViewModel != null)
                        {
                            pkgViewModel.IsInstalled = true;
                            pkgViewModel.UpdatedPackage = i_AllPackages.LatestPackageVersion(pkgViewModel);

                            installedPackages.Add(pkgViewModel);
                            continue;
                        }

                        // The package is not in the catalog at that version: if the catalog has a
                        // newer version, the local file becomes an installed package with that
                        // update.
                        var update = i_AllPackages.LatestPackageVersion(installedInstance);
                        if (update != null)
                        {
                            var locallyInstalled = installedInstance.ToPackageViewModel();
                            locallyInstalled.IsInstalled = true;
                            locallyInstalled.UpdatedPackage = update;

                            installedPackages.Add(locallyInstalled);
                            // Appending to the caller's list means a later .nupkg with the same Id
                            // and version matches this entry in the Find step above and is added
                            // to the installed list again.
                            i_AllPackages.Add(locallyInstalled);
                        }
                        else
                        {
                            //load package from local file if no update is available
                            var locallyInstalled = installedInstance.ToPackageViewModel();
                            if (locallyInstalled != null)
                            {
                                locallyInstalled.IsInstalled = true;
                                installedPackages.Add(locallyInstalled);
                                i_AllPackages.Add(locallyInstalled);
                            }
                            else
                            {
                                Logger.Error("Package Service error");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to open or process is logged and skipped, so one bad
                        // package does not stop the scan.
                        Logger.Error(ex);
                    }
                }
            }
            return installedPackages;
        }

        #endregion
    }
}
