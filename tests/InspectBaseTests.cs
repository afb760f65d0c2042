/*
 * Exercises Beehive helpers: the named single-instance guard, the local adapter set persisted to
 * localset.xml under common application data, how the NLog adapter names loggers, selecting an
 * unknown navigation identity, and ObservableStack's change event. The tests share the
 * HoneycombCore collection, so xunit runs them one at a time with the other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Beehive.Extensions;
using Beehive.Models;
using Beehive.Models.Microsoft.Shell;
using Beehive.Services;
using Xunit;

namespace Inspect.Tests
{
    [Collection(nameof(HoneycombCoreCollection))]
    public class InspectBaseTests
    {
        /// <summary>
        /// A minimal app type that only lets SingleInstance be instantiated; it accepts any
        /// forwarded arguments.
        /// </summary>
        private class SingleApp : ISingleInstanceApp
        {
            public bool SignalExternalCommandLineArgs(IList<string> i_Args) => true;
        }

        [Fact]
        public void SingleInstance_OnlyTheFirstInstanceRuns_UntilItCleansUp()
        {
            // A fresh name each run, so a name still held by another process or run cannot make
            // the first call fail.
            string name = "InspectBaseTests_" + Guid.NewGuid().ToString("N");

            Assert.True(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));
            // While the first holder keeps the name, a second claim is refused.
            Assert.False(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));

            // Releasing the name is what lets the claim on the next line succeed.
            SingleInstance<SingleApp>.Cleanup();

            Assert.True(SingleInstance<SingleApp>.InitializeAsFirstInstance(name));
            // Released again so the name is not left held after the test.
            SingleInstance<SingleApp>.Cleanup();
        }

        [Fact]
        public void LocalSet_IsKeptInLocalsetXml()
        {
            Version version = typeof(LocalsetService).Assembly.GetName().Version;
            // The folder follows the assembly's major and minor version; version 2.3 gives
            // Garrolor\Inspect\2.3\localset.xml.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                $@"Garrolor\Inspect\{version.Major}.{version.Minor}", "localset.xml");
            try
            {
                Assert.True(LocalsetService.UpdateSet(new List<string> { "AdapterA", "AdapterB" }));
                Assert.True(LocalsetService.AddItem("AdapterC"));
                // Adding an adapter already in the set reports false.
                Assert.False(LocalsetService.AddItem("AdapterC"));
                Assert.True(LocalsetService.RemoveItem("AdapterA"));

                // After AdapterA is removed, the file lists the other two in the order they were
                // added.
                Assert.Equal(new[] { "AdapterB", "AdapterC" }, File.ReadAllText(file).XmlToObject<List<string>>());
                // Text that is not XML of the requested type converts to null rather than
                // throwing.
                Assert.Null("no list".XmlToObject<List<string>>());

                // Removing the last ones leaves none to come back.
                Assert.True(LocalsetService.RemoveItem("AdapterB"));
                Assert.True(LocalsetService.RemoveItem("AdapterC"));
                // An emptied set is still written out, as an empty list.
                Assert.Empty(File.ReadAllText(file).XmlToObject<List<string>>());
            }
            finally
            {
                // Runs even if an assertion above fails, so the shared file is removed for later
                // tests.
                LocalsetService.RemoveSet();
            }

            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Logger_ForACallingType_IsNamedAfterIt()
        {
            // With a null name the logger takes the full name of the calling type.
            Assert.Equal(typeof(InspectBaseTests).FullName, ((NLoggerAdapter)NLoggerAdapter.GetLogger(null, typeof(InspectBaseTests))).Name);
            // An explicit name overrides the calling type.
            Assert.Equal("Jobs", ((NLoggerAdapter)NLoggerAdapter.GetLogger("Jobs", typeof(InspectBaseTests))).Name);
        }

        [Fact]
        public void NavigationManager_SelectingAnIdentityNoServiceHas_AddsNothing()
        {
            var manager = new NavigationManager();

            // No service answers to this identity, so no selection is returned.
            Assert.Null(manager.SelectNavigationService("Browser"));
            // Clearing must still work when nothing was selected.
            manager.ClearAllSelections();
        }

        [Fact]
        public void ObservableStack_Pop_TellsTheTopRowWasRemoved()
        {
            // Built from "a" then "b", so "b" is on top.
            var stack = new ObservableStack<string>(new[] { "a", "b" });
            NotifyCollectionChangedEventArgs change = null;
            stack.CollectionChanged += (i_Sender, i_E) => change = i_E;

            Assert.Equal("b", stack.Pop());
            // The removed top is reported at index 0, the first row.
            Assert.Equal(0, change.OldStartingIndex);
        }
    }
}
