using System;
using System.Collections.Generic;
using System.IO;
using Beehive.Extensions;
using Beehive.Models.Microsoft.Shell;
using Beehive.Services;
using Xunit;

namespace Inspect.Tests
{
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectBaseTests
    {
        private class SingleApp : ISingleInstanceApp
        {
            public bool SignalExternalCommandLineArgs(IList<string> i_Args) => true;
        }

        [Fact]
        public void SingleInstance_OnlyTheFirstInstanceRuns_UntilItCleansUp()
        {
            string name = "InspectBaseTests_" + Guid.NewGuid().ToString("N");

            Assert.True(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));
            Assert.False(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));

            SingleInstance<SingleApp>.Cleanup();

            Assert.True(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));
            SingleInstance<SingleApp>.Cleanup();
        }

        [Fact]
        public void LocalSet_IsKeptInLocalsetXml()
        {
            Version version = typeof(LocalsetService).Assembly.GetName().Version;
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                $@"Garrolor\Inspect\{version.Major}.{version.Minor}", "localset.xml");
            try
            {
                Assert.True(LocalsetService.UpdateSet(new List<string> { "AdapterA", "AdapterB" }));
                Assert.True(LocalsetService.AddItem("AdapterC"));
                Assert.False(LocalsetService.AddItem("AdapterC"));
                Assert.True(LocalsetService.RemoveItem("AdapterA"));

                Assert.Equal(new[] { "AdapterB", "AdapterC" }, File.ReadAllText(file).XmlToObject<List<string>>());
                Assert.Null("no list".XmlToObject<List<string>>());
            }
            finally
            {
                LocalsetService.RemoveSet();
            }

            Assert.False(File.Exists(file));
        }
    }
}
