/*
 * Checks the Galvonia.Infrastructure concurrent collections. ConcurrentList keeps an item only
 * once and removes only items it holds. ConcurrentLookup's AddValue either accepts a repeated
 * value or throws, depending on its third argument. Two threads adding the same values in lockstep
 * must leave neither collection with a lost or doubled entry.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvonia.Infrastructure;
using Xunit;

namespace Inspect.Tests
{
    public class InfrastructureTests
    {
        [Fact]
        public void ConcurrentList_AddsAnItemOnce_AndRemovesOnlyWhatItHolds()
        {
            var list = new ConcurrentList<string>(new[] { "a" });

            Assert.False(list.Add("a"));
            Assert.True(list.Add("b"));
            Assert.False(list.Remove("c"));
            Assert.True(list.Remove("a"));
            Assert.Equal(new[] { "b" }, list);
        }

        [Fact]
        public void ConcurrentLookup_CreatesKeys_AndRejectsAnInvalidDuplicate()
        {
            var lookup = new ConcurrentLookup<string, int>();

            // The value is new, so it is added; the next call repeats it with the third argument
            // true, and that call also reports true without throwing.
            Assert.True(lookup.AddValue("k", 1, false, "dup"));
            Assert.True(lookup.AddValue("k", 1, true, "dup"));
            // With the third argument false a repeat throws ArgumentException, and the fourth
            // argument becomes its message.
            var error = Assert.Throws<ArgumentException>(() => lookup.AddValue("k", 1, false, "dup"));
            Assert.Equal("dup", error.Message);
            Assert.Single(lookup["k"]);

            // RemoveValue reports true even for a key the lookup never had.
            Assert.True(lookup.RemoveValue("missing", 1));
            Assert.True(lookup.RemoveValue("k", 2));
            Assert.True(lookup.RemoveValue("k", 1));
            // After its last value is removed the key still answers with an empty collection, not
            // an error.
            Assert.Empty(lookup["k"]);
        }

        [Fact]
        public async Task ConcurrentListAndLookup_KeepEveryItemOnce_WhenThreadsAddAtOnce()
        {
            var list = new ConcurrentList<int>();
            var lookup = new ConcurrentLookup<int, int>();
            int arrived = 0;

            // LongRunning gives each task its own thread, so the two busy-waiting loops cannot
            // stall each other on one shared pool thread.
            await Task.WhenAll(Enumerable.Range(0, 2).Select(i_thread => Task.Factory.StartNew(() =>
            {
                for (int value = 0; value < 1000; value++)
                {
                    // both threads take each value at once
                    Interlocked.Increment(ref arrived);
                    // A spin barrier: each round adds one per thread, so value 0 waits for 2
                    // arrivals and value 3 for 8, and neither thread runs ahead of the other.
                    while (Volatile.Read(ref arrived) < 2 * (value + 1)) { }
                    lookup.AddValue(value, i_thread, false, "dup");
                    list.Add(value);
                }
            }, TaskCreationOptions.LongRunning)));

            // Every key ends with both thread indexes, 0 and 1.
            Assert.All(lookup.Values, i_values => Assert.Equal(2, i_values.Count));
            // Sorted because the order of adds between the threads varies; each of 0 to 999 must
            // appear exactly once.
            Assert.Equal(Enumerable.Range(0, 1000), list.OrderBy(i_value => i_value));
        }
    }
}
