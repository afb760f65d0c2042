/*
 * Holds the package id list handed to installation, and the entry the first-run view model builds
 * for each listed package.
 */
using System.Collections.Generic;

namespace Beehive.Views.FirstRunWindow.Models
{
    public class InstallSet
    {
        public List<string> Packages { get; set; }
    }
}

namespace Beehive.Views.FirstRunWindow
{
    public class FirstRunAdapters
    {
        public string Name { get; set; }
        public bool IsEnabled { get; set; }
        public string Id { get; set; }
    }
}
