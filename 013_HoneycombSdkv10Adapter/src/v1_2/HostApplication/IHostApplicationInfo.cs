/*
 * Read-only description of the host: name, version name, major, minor and build numbers, version
 * date and full name.
 */
namespace Honeycomb.Sdk.v1_2.HostApplication
{
    using System;

    public interface IHostApplicationInfo
    {
        string Name { get; }
        string VersionName { get; }
        long MajorVersion { get; }
        long MinorVersion { get; }
        long BuildNumber { get; }
        DateTime VersionDate { get; }
        string FullName { get; }
    }
}
