/*
 * Checks the collection extension methods against one shared four-item array, in which 2 appears
 * twice, and a two-entry dictionary, one test per family of methods. The repeated 2 separates
 * first-match from all-match behaviour in Find, Remove and RemoveAll. One test also confirms that
 * the array still reads 1,2,3,2 after ranges and picks are taken from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The 002 IEnumerable extension families.</summary>
    public class CollectionExtensionsTests
    {
        private static readonly int[] numbers = { 1, 2, 3, 2 };
        private static readonly Dictionary<string, int> ages = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };

        [Fact]
        public void EmptinessAndContainment()
        {
            Assert.True(((int[])null).IsNullOrEmpty());
            Assert.False(new int[0].IsNotNullOrEmpty());
            // Passes when every item of the argument occurs somewhere in numbers, in any order: 3
            // and 1 both occur, 4 does not.
            Assert.True(numbers.Contains(new[] { 3, 1 }));
            Assert.False(numbers.Contains(new[] { 4 }));
            Assert.True(ages.ContainsKey<string, int>("b"));
            Assert.True(ages.ContainsValue<string, int>(2));
            // The null value stored under "a" must not stop the search before it reaches "x".
            Assert.True(new Dictionary<string, string> { { "a", null }, { "b", "x" } }.ContainsValue<string, string>("x"));
            // The selector maps each item to the value that is compared, and the leading null item
            // must be passed over without an exception.
            Assert.True(new[] { null, "b" }.Contains("b", s => s));
        }

        [Fact]
        public void FindAndCount()
        {
            // Find gives the first match, the 2 at index 1; FindIndex of 3 gives 2.
            Assert.Equal(2, numbers.Find(x => x > 1));
            Assert.Equal(2, numbers.FindIndex(x => x == 3));
            Assert.Equal(new[] { 2, 3, 2 }, numbers.FindAll(x => x > 1).ToArray());
            Assert.Equal(2, numbers.WhereCount(x => x == 2));
            Assert.Equal("b", ages.FindKey<string, int>(k => k == "b"));
            Assert.True(numbers.Exists(x => x == 3));
        }

        [Fact]
        public void ForEachVisitsOnlyMatches()
        {
            var seen = new List<int>();
            numbers.ForEach(x => x == 2, x => seen.Add(x));
            Assert.Equal(new[] { 2, 2 }, seen);
        }

        [Fact]
        public void AddAlternateRemoveConvert()
        {
            Assert.Equal(new[] { 0, 1, 2, 3, 2, 9 }, numbers.AddFirst(0).AddLast(9).ToArray());
            // Items of the second sequence are slipped in after each item of the first until it
            // runs out, and the rest follow: 1,7,2,8, then 3,2.
            Assert.Equal(new[] { 1, 7, 2, 8, 3, 2 }, numbers.Alternate(new[] { 7, 8 }).ToArray());
            // Only the first 2 is dropped, so the later 2 stays.
            Assert.Equal(new[] { 1, 3, 2 }, numbers.Remove(2).ToArray());
            Assert.Equal(new[] { null, "b" }, new[] { null, "a", "b" }.Remove("a").ToArray());
            Assert.Equal(new[] { 1, 3 }, numbers.RemoveAll(x => x == 2).ToArray());
            Assert.Equal(new[] { "1", "2", "3", "2" }, numbers.ConvertAll(x => x.ToString()).ToArray());
            Assert.Equal(new[] { 1, 2, 3, 2, 5, 6 }, IEnumerableExtensions.AddRange(numbers, new[] { 5, 6 }).ToArray());
            var list = new List<int> { 1, 2 };
            // RemoveAll on an IEnumerable is lazy: the 3 added after the call still appears when
            // the result is enumerated.
            var lazy = ((IEnumerable<int>)list).RemoveAll(x => x == 2);
            list.Add(3);
            Assert.Equal(new[] { 1, 3 }, lazy.ToArray());
        }

        [Fact]
        public void ArrayRangesPicksAndOrderFreeEquality()
        {
            // A count of -1 runs to the end, so from index 1 the result is 2,3,2.
            Assert.Equal(new[] { 2, 3, 2 }, numbers.GetRange(1, -1));
            Assert.Equal(new[] { 2, 3 }, numbers.GetRange(1, 2));
            Assert.Equal(new[] { 1, 2 }, numbers.GetFrontInSelect(2, false));
            // With true the pick is not fixed, so only its length and membership are checked, and
            // the next assert shows the source order is kept.
            var picked = numbers.GetFrontInSelect(3, true);
            Assert.Equal(3, picked.Length);
            Assert.All(picked, x => Assert.Contains(x, numbers));
            Assert.Equal(new[] { 1, 2, 3, 2 }, numbers);
            Assert.True(new[] { 3, 1 }.OrderEqual(new List<int> { 1, 3 }));
            // The extra 3 makes the item counts differ, so equality that ignores order still
            // fails.
            Assert.False(new[] { 3, 1 }.OrderEqual(new[] { 1, 3, 3 }));
            Assert.Equal("1-2-3-2", numbers.ConcatToString("-"));
            // Index 3 plus a count of 2 runs past the four items and must throw.
            Assert.Throws<ArgumentException>(() => numbers.GetRange(3, 2));
        }

        [Fact]
        public void ToDictionaryAndConcat()
        {
            IEnumerable<KeyValuePair<string, int>> pairs = ages;
            Assert.Equal(2, IEnumerableExtensions.ToDictionary(pairs)["b"]);
            Assert.Equal("1,2,3,2", numbers.AsEnumerable().ConcatToString(","));
        }

        [Fact]
        public void NullArgumentsAreReported()
        {
            // A null source and a null argument are both expected to throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ((int[])null).Contains(new[] { 1 }));
            Assert.Throws<ArgumentNullException>(() => numbers.Contains((int[])null));
        }
    }
}
