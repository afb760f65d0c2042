using System;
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

            Assert.True(lookup.AddValue("k", 1, false, "dup"));
            Assert.True(lookup.AddValue("k", 1, true, "dup"));
            var error = Assert.Throws<ArgumentException>(() => lookup.AddValue("k", 1, false, "dup"));
            Assert.Equal("dup", error.Message);
            Assert.Single(lookup["k"]);

            Assert.True(lookup.RemoveValue("missing", 1));
            Assert.True(lookup.RemoveValue("k", 2));
            Assert.True(lookup.RemoveValue("k", 1));
            Assert.Empty(lookup["k"]);
        }
    }
}
