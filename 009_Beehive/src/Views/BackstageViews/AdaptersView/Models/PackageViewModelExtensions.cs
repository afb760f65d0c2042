/*
 * Turns NuGet query results into view models and picks packages out of a list by Id and version.
 * The lookups build on DistinctLast, which collapses each run of same-Id entries to its highest
 * version, so they assume the list keeps packages with the same Id next to each other.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NuGet;

namespace Beehive.Views.BackstageViews.AdaptersView.Models
{
    public static class PackageViewModelExtensions
    {
        #region Public Methods and Operators

        public static PackageViewModel ToPackageViewModel(this IPackage i_Package)
        {
            return new PackageViewModel(i_Package);
        }

        public static ObservableCollection<T> FromIEnumerable<T>(IEnumerable<T> i_Source)
        {
            var source = new ObservableCollection<T>();
            foreach (var package in i_Source)
            {
                source.Add(package);
            }
            return source;
        }

        /// <summary>
        /// Enumerating the query here runs it against the repository and wraps each result.
        /// </summary>
        public static List<PackageViewModel> FromIQueryable(IQueryable<IPackage> i_Source)
        {
            var source = new List<PackageViewModel>();
            foreach (var package in i_Source)
            {
                source.Add(package.ToPackageViewModel());
            }
            return source;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the highest version of the given package's Id when it is strictly newer than
        /// that package, else null; e.g. with A 1.0, A 2.0 and A 1.5 in a row and A 1.0 given, it
        /// returns A 2.0, while given A 2.0 it returns null.
        /// </summary>
        internal static PackageViewModel LatestPackageVersion(this IEnumerable<PackageViewModel> i_Source,
            PackageViewModel i_Package)
        {
            return i_Source.DistinctLast(PackageEqualityComparer.Id, PackageViewModelComparer.Version)
                .FirstOrDefault(i_X => i_X.Package.Id == i_Package.Id &&
                                       i_X.Package.Version > i_Package.Version);
        }

        internal static PackageViewModel LatestPackageVersion(this IEnumerable<PackageViewModel> i_Source,
            IPackage i_Package)
        {
            return i_Source.DistinctLast(PackageEqualityComparer.Id, PackageViewModelComparer.Version)
                .FirstOrDefault(i_X => i_X.Package.Id == i_Package.Id &&
                                       i_X.Package.Version > i_Package.Version);
        }

        /// <summary>
        /// Exact match on package Id and version, where the first hit wins; returns null when there
        /// is no match.
        /// </summary>
        internal static PackageViewModel Find(this IEnumerable<PackageViewModel> i_Source, PackageViewModel i_Package)
        {
            return i_Source.FirstOrDefault(i_X =>
                i_X.Package.Id == i_Package.Id && i_X.Package.Version == i_Package.Version);
        }

        internal static PackageViewModel Find(this IEnumerable<PackageViewModel> i_Source, IPackage i_Package)
        {
            return i_Source.FirstOrDefault(i_X =>
                i_X.Package.Id == i_Package.Id && i_X.Package.Version == i_Package.Version);
        }

        internal static IEnumerable<PackageViewModel> DistinctLastPackages(
            this IEnumerable<PackageViewModel> i_Source)
        {
            return i_Source.DistinctLast(PackageEqualityComparer.Id, PackageViewModelComparer.Version);
        }

        /// <summary>
        /// Yields one element per run of adjacent equal elements, keeping the largest by the
        /// comparer, with ties keeping the earlier one. Tracing A1, A3, A2, B1 gives A3 then B1,
        /// but A1, B1, A2 gives A1, B1, A2, because A is split into two runs. An empty source
        /// yields nothing.
        /// </summary>
        private static IEnumerable<TElement> DistinctLast<TElement>(this IEnumerable<TElement> i_Source,
            IEqualityComparer<TElement> i_EqualityComparer, IComparer<TElement> i_Comparer)
        {
            var first = true;
            var found = false;
            TElement last = default(TElement);
            TElement maxElement = default(TElement);

            foreach (TElement element in i_Source)
            {
                // Moving into a new run yields the best element of the previous run and restarts
                // the search.
                if (!first && !i_EqualityComparer.Equals(element, last))
                {
                    yield return maxElement;
                    found = false;
                }
                if (!found || found && i_Comparer.Compare(maxElement, element) < 0)
                {
                    maxElement = element;
                    found = true;
                }
                last = element;
                first = false;
            }
            if (!first)
            {
                yield return maxElement;
            }
        }

        #endregion
    }
}
