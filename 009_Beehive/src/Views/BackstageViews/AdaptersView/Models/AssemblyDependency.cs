/*
 * Immutable name-and-version pair. Both constructors turn the version into a NuGet
 * SemanticVersion, the string overload by parsing it. PackageService builds one from the running
 * adapter SDK assembly to filter compatible packages.
 */
using System;
using NuGet;

namespace Beehive.Views.BackstageViews.AdaptersView.Models
{
    public class AssemblyDependency
    {
        #region Constructors and Destructors

        public AssemblyDependency(string i_Name, string i_Version)
        {
            this.Name = i_Name;
            this.Version = new SemanticVersion(i_Version);
        }

        public AssemblyDependency(string i_Name, Version i_Version)
        {
            this.Name = i_Name;
            this.Version = new SemanticVersion(i_Version);
        }

        #endregion

        #region Public Properties

        public string Name { get; }
        public SemanticVersion Version { get; }

        #endregion
    }
}
