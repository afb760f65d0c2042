/*
 * Wraps one NuGet package for the adapter list, exposing its metadata as bindable read-only
 * properties and adding UI state: whether it is installed, which newer package replaces it, and
 * what change the user has queued. Package is set only in the constructor, so the tags parsed from
 * it can be cached. With a null package the text properties return sample strings for the
 * designer, while Id, Version and IconUrl return null. PackageService sets IsInstalled and
 * UpdatedPackage; the Contains search and the tag flags read the same parsed metadata.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Threading;
using Beehive.Models;
using Galvonia.Base;
using NuGet;

namespace Beehive.Views.BackstageViews.AdaptersView.Models
{
    public class PackageViewModel : SuperSimpleModelBase, IPackageName
    {
        #region Fields

        /// <summary>
        /// Filled lazily by Tags on first read; it stays null while the package or its tags are
        /// null.
        /// </summary>
        private string[] _tags;

        #endregion

        #region Constructors

        public PackageViewModel(IPackage i_Package)
        {
            this.Package = i_Package;

            this.ChangeType = ChangeTypeEnum.None;
        }

        #endregion

        #region Enumerations

        public enum AdapterTypes
        {
            Unknown,   // 0
            Application,  // 1
            Service,  // 2
            View,     // 3
            Notification  // 4
        }

        public enum ChangeTypeEnum
        {
            None,
            Install,
            Uninstall,
            Update
        }

        public enum PackageRepositories
        {
            Local,
            Web,
            Unknown
        }

        #endregion

        #region Public Properties

        public IPackage Package
        {
            get { return Get<IPackage>(); }
            private set { Set(value); }
        }

        /// <summary>
        /// Classifies by the runtime package type: data-service packages count as Web,
        /// OptimizedZipPackage as Local, and any other type or a null package as Unknown.
        /// </summary>
        public PackageRepositories RepositoryType
        {
            get
            {
                if (Package is DataServicePackage)
                    return PackageRepositories.Web;
                if (Package is OptimizedZipPackage)
                    return PackageRepositories.Local;
                return PackageRepositories.Unknown;
            }
        }

        public IPackageRepository Repository
        {
            get { return Get<IPackageRepository>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Latest PackagViewModel If Version is available
        /// </summary>
        public PackageViewModel UpdatedPackage
        {
            get => Get<PackageViewModel>();
            set => Set(value);
        }

        /// <summary>
        /// Derived from UpdatedPackage, which PackageService sets to the newest higher version
        /// found for the same Id.
        /// </summary>
        public bool IsUpdateAvailable => UpdatedPackage != null;

        public bool IsInstalled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        [DependsUpon("ChangeType")]
        public bool IsChangePending => ChangeType != ChangeTypeEnum.None;

        /// <summary>
        /// Setting it also raises change notification for IsChangePending, because that property
        /// has no storage of its own.
        /// </summary>
        public ChangeTypeEnum ChangeType
        {
            get { return Get<ChangeTypeEnum>(); }
            set
            {
                Set(value);
                RaisePropertyChanged(() => IsChangePending);
            }
        }

        public bool IsSummaryPopulated => !string.IsNullOrEmpty(Summary);
        public bool IsProjectUrlPopulated => !string.IsNullOrEmpty(ProjectUrl);
        //Redirect to underlying package
        public string Name => Package?.GetFullName() ?? "Sample package name";
        public string Authors => Package == null ? "Unknown" : string.Join(",", Package.Authors.ToArray());
        public string Summary => Package == null ? "Sample package summary information" : Package.Summary;
        public string Description => Package == null ? "Sample package description" : Package.Description;
        public string Title => Package == null ? "Sample package Title" : Package.Title;
        public string Id => Package?.Id;
        public SemanticVersion Version => Package?.Version;
        /// <summary>
        /// A null package yields 0, and a negative count from the server is clamped to 0.
        /// </summary>
        public int DownloadCount => Math.Max(0, ((IServerPackageMetadata)Package)?.DownloadCount ?? 0);
        public Uri IconUrl => Package?.IconUrl;

        /// <summary>
        /// Flattens dependency ids from every target-framework group into one list without removing
        /// duplicates; for the sample below it returns six ids, with Newtonsoft.Json three times
        /// and System.Buffers twice. Missing or empty groups add nothing, and a null package gives
        /// an empty list.
        /// </summary>
        public List<string> Dependencies
        {
            get
            {
                var result = new List<string>();

                // DependencySets is encoded like so:
                // <dependencies>
                //   <group targetFramework='.NETCompactFramework2.0'>
                //     <dependency id='Newtonsoft.Json' version='[4.5.10]' />
                //   </group>
                //   <group targetFramework='.NETFramework2.0'>
                //     <dependency id='Newtonsoft.Json' version='[4.5.10]' />
                //     <dependency id='System.Buffers' version='[4.5.0]' />
                //   </group>
                //   <group targetFramework='.NETFramework4.8'>
                //     <dependency id='Newtonsoft.Json' version='[4.5.10]' />
                //     <dependency id='System.Buffers' version='[4.5.0]' />
                //     <dependency id='System.Memory' version='[4.5.4]' />
                //   </group>
                // </dependencies>
                var dependencies = Package?.DependencySets;
                if (dependencies != null && dependencies.Any())
                {
                    foreach (var d in dependencies)
                    {
                        if (d.Dependencies != null && d.Dependencies.Any())
                        {
                            foreach (var c in d.Dependencies)
                            {
                                result.Add(c.Id);
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// A null package gives an empty string, while a package without a project URL gives null;
        /// IsProjectUrlPopulated treats both the same way.
        /// </summary>
        public string ProjectUrl => Package != null ? Package.ProjectUrl?.AbsoluteUri : string.Empty;

        // assemble from nuspec
        public string IconData
        {
            get
            {
                // With no icon URL, the fixed fallback string below is returned.
                if (IconUrl == null)
                {
                    return @"M16,7V3H14V7H10V3H8V7H8C7,7 6,8 6,9V14.5L9.5,18V21H14.5V18L18,14.5V9C18,8 17,7 16,7Z";
                }
                var iconString = IconUrl.AbsoluteUri;
                const string iconMarker = @"?icondata=";
                var iconMarkerIndex = iconString.IndexOf(iconMarker, StringComparison.CurrentCultureIgnoreCase);
                // Returns the text after the first "?icondata=", matched case-insensitively, when
                // the marker is found past index 0 and at least one character follows it; e.g. an
                // icon URL ending in "?icondata=M1,2" yields "M1,2". A URL without the marker, or
                // with nothing after it, gets the same fallback string as above.
                return iconMarkerIndex > 0 && iconMarkerIndex + iconMarker.Length < iconString.Length
                    ? iconString.Substring(iconMarkerIndex + iconMarker.Length)
                    : @"M16,7V3H14V7H10V3H8V7H8C7,7 6,8 6,9V14.5L9.5,18V21H14.5V18L18,14.5V9C18,8 17,7 16,7Z";
            }
        }

        public string[] Tags
        {
            // Trims outer spaces, then splits on both spaces and commas, so "a, b" becomes "a",
            // "", "b" with an empty entry; the result is cached because Package never changes
            // after construction.
            get { return _tags ?? (_tags = Package?.Tags?.Trim(" ".ToCharArray()).Split(" ,".ToCharArray())); }
        }

        /// <summary>
        /// Each tag is checked with a substring match, so a tag like "x[LicenseRequired]" also
        /// counts, and a null tag list means false; the two flags below follow the same rule.
        /// </summary>
        public bool IsLicenseRequired => Tags != null && Tags.Any(i_X => i_X.Contains("[LicenseRequired]"));

        public bool IsPcDmisRequired => Tags != null && Tags.Any(i_X => i_X.Contains("[PcDmisRequired]"));

        public bool IsCopyContentToPublicDocs =>
            Tags != null && Tags.Any(i_X => i_X.Contains("[CopyContentInPublicDocuments]"));

        /// <summary>
        /// Picks the type from the case-insensitive prefix of Name, e.g. a name starting
        /// "adapter.service" gives Service; a name matching none of the four prefixes stays
        /// Unknown.
        /// </summary>
        public AdapterTypes AdapterType
        {
            get
            {
                var result = AdapterTypes.Unknown;
                try
                {
                    if (Name.StartsWith("Adapter.Application", StringComparison.InvariantCultureIgnoreCase))
                        result = AdapterTypes.Application;
                    if (Name.StartsWith("Adapter.Service", StringComparison.InvariantCultureIgnoreCase))
                        result = AdapterTypes.Service;
                    if (Name.StartsWith("Adapter.View", StringComparison.InvariantCultureIgnoreCase))
                        result = AdapterTypes.View;
                    if (Name.StartsWith("Adapter.Notification", StringComparison.InvariantCultureIgnoreCase))
                        result = AdapterTypes.Notification;
                }
                catch
                {
                    // ignored
                }

                return result;
            }
        }

        public bool IsHidden
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Does a case-insensitive substring search under the current thread culture across name,
        /// authors, description, summary and the tags joined by spaces; an empty search term
        /// matches every package, because IndexOf of an empty string returns 0.
        /// </summary>
        public bool Contains(string i_SearchTerm)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            return
                culture.CompareInfo.IndexOf(Name, i_SearchTerm, CompareOptions.IgnoreCase) >= 0 ||
                culture.CompareInfo.IndexOf(Authors, i_SearchTerm, CompareOptions.IgnoreCase) >= 0 ||
                culture.CompareInfo.IndexOf(Description ?? string.Empty, i_SearchTerm, CompareOptions.IgnoreCase) >= 0 ||
                culture.CompareInfo.IndexOf(Summary ?? string.Empty, i_SearchTerm, CompareOptions.IgnoreCase) >= 0 ||
                culture.CompareInfo.IndexOf(string.Join(" ", Tags ?? new string[0]), i_SearchTerm,
                    CompareOptions.IgnoreCase) >= 0;
        }

        public override string ToString()
        {
            // Formats as pending flag, Id and version, e.g. "True:MyAdapter 1.2.0".
            return $"{IsChangePending}:{Id} {Version}";
        }

        #endregion
    }
}
