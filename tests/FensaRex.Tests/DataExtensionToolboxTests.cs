/*
 * Checks two helpers. Params reads start-up arguments, and DistinctList is a list that refuses
 * duplicates.
 */
using System;
using System.Linq;
using DataExtensionToolbox;
using Xunit;

namespace FensaRex.Tests
{
    public class DataExtensionToolboxTests
    {
        [Fact]
        public void ParamsReadsSwitchesAndValuesAsDaConfiguratorPassesThem()
        {
            // Switch names are matched without regard to case. A value follows = or :, and
            // everything after the first separator is kept, so the URL's own colons survive.
            var startUpParams = new Params(new[] { "-default", "-FullUrl", "-name=value", "-port:9001", "-url=http://host:1/" });

            Assert.True(startUpParams.ValueExists("DEFAULT"));
            Assert.True(startUpParams.ValueExists("fullurl"));
            Assert.False(startUpParams.ValueExists("missing"));
            Assert.Equal("value", startUpParams.Value("NAME"));
            Assert.Equal("9001", startUpParams.Value("port"));
            Assert.Equal("http://host:1/", startUpParams.Value("url"));
            // A switch given without a value reads as an empty string, the same as one that is
            // missing.
            Assert.Equal("", startUpParams.Value("default"));
            Assert.Equal("", startUpParams.Value("missing"));
        }

        [Fact]
        public void ParamsGetNextGivesTheArgumentsInTurn()
        {
            var startUpParams = new Params(new[] { "-default", "-port=9001" });

            // GetNext returns the raw arguments unchanged, one per call, in the order given.
            Assert.Equal("-default", startUpParams.GetNext());
            Assert.Equal("-port=9001", startUpParams.GetNext());
        }

        [Fact]
        public void ParamsRefusesAnEmptyArgument()
        {
            // An empty argument is refused with ArgumentOutOfRangeException as soon as Params is
            // constructed.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Params(new[] { "" }));
        }

        [Fact]
        public void DistinctListRefusesADuplicate()
        {
            var list = new DistinctList<string>();

            Assert.True(list.Add("a"));
            Assert.False(list.Add("a"));
            // AddRange returns false when any item is a duplicate, but it still adds the new ones:
            // b and c end up in the list, and Count is 3.
            Assert.False(list.AddRange(new[] { "b", "a", "c" }));
            Assert.Contains("b", list);
            Assert.Contains("c", list);
            Assert.Equal(3, list.Count);
        }

        [Fact]
        public void DistinctListKeepsTheItemsAfterADuplicate()
        {
            // Duplicates passed to the constructor are dropped without throwing, and UnionWith
            // adds only c.
            var list = new DistinctList<string>(new[] { "a", "a", "b" });
            list.UnionWith(new[] { "a", "c" });

            Assert.Equal(new[] { "a", "b", "c" }, list.OrderBy(i => i));
        }
    }
}
