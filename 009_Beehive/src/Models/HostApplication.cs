/*
 * Describes the running host application to the SDK interfaces, using the executing assembly's
 * name and version. Only Name, the upper-cased assembly name, and VersionName are set; the other
 * properties keep their default values.
 */
using System;
using System.Reflection;
using Honeycomb.Sdk.v1_2.HostApplication;

namespace Beehive.Models
{
    public class HostApplication : IHostApplicationInfo, IHostApplication
    {
        #region Public Properties

        public string Name { get; }
        public string VersionName { get; }
        public long MajorVersion { get; }
        public long MinorVersion { get; }
        public long BuildNumber { get; }
        public DateTime VersionDate { get; }
        public string FullName { get; }

        #endregion

        #region Constructors

        public HostApplication()
        {
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();

            Name = assemblyName.Name.ToUpper();
            VersionName = $"{assemblyName.Version.Major}.{assemblyName.Version.Minor}";
        }
        #endregion
    }
}
