/*
 * One updatable item: name, current version, local destination and shared settings; both full
 * filenames are read-only.
 */
using Galvonia.Updater.Models.XmlSerialize;
using System;

namespace Galvonia.Updater.Models
{
    public interface IUpdateObject
    {
        Version CurrentVersion { get; set; }

        string LocalDestinationPath { get; set; }

        string LocalFullFilename { get; }

        string Name { get; set; }

        string RemoteFullFilename { get; }

        ICoreSettings Settings { get; set; }
    }
}
