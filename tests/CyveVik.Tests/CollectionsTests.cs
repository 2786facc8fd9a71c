/*
 * Unit tests for the collection, bit mask, time formatting and TSV helpers from CoreLib and
 * ParsingLib. Each Fact checks one group of helpers on small literal inputs and shares no state
 * with the others.
 */
using System.Collections.Generic;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.ParsingLib.Utils;
using Xunit;

namespace CyveVik.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void GetOrAdd_InitialisesAMissingKeyOnceAndKeepsTheValue()
        {
            var dictionary = new Dictionary<string, List<int>>();
            var calls = 0;
            // The factory runs only for a missing key: the second call returns the same list and
            // calls stays at 1.
            var first = "a".GetOrAdd(dictionary, () => { calls++; return new List<int>(); });
            Assert.Same(first, "a".GetOrAdd(dictionary, () => { calls++; return new List<int>(); }));
            Assert.Equal(1, calls);

            var created = "b".GetOrAddNew(dictionary);
            Assert.Same(created, "b".GetOrAddNew(dictionary));

            var counts = new Dictionary<string, int> { ["x"] = 3 };
            // A present key returns its value; a missing key returns 0 and adds the key.
            Assert.Equal(3, CollectionsUtil.GetOrAddDefault("x", counts));
            Assert.Equal(0, CollectionsUtil.GetOrAddDefault("y", counts));
            Assert.True(counts.ContainsKey("y"));
        }

        [Fact]
        public void Lookups_ReturnTheFallbackWithoutAddingTheKey()
        {
            var names = new Dictionary<int, string> { [1] = "one" };
            // None of these lookups adds a key, so names still holds a single entry.
            Assert.Equal("one", 1.GetOrNull(names));
            Assert.Null(2.GetOrNull(names));
            Assert.Equal("none", CollectionsUtil.GetOrValue(2, names, "none"));
            Assert.Null(2.GetOrDefault(names));
            Assert.Single(names);
        }

        [Fact]
        public void ListHelpers_ReadAndRemoveByPosition()
        {
            var list = new List<string> { "a", "b", "c", "d" };
            Assert.Equal("d", CollectionsUtil.GetLast(list));
            Assert.Null(CollectionsUtil.GetLastOrNull(new List<string>()));
            Assert.Equal("b", list.GetOrFirst(1));
            // Index 4 is past the end of four items, so GetOrFirst falls back to the first, "a".
            Assert.Equal("a", list.GetOrFirst(4));

            // Each removal returns the removed item, leaving "b" and "c" in order.
            Assert.Equal("d", list.RemoveAndGetLast());
            Assert.Equal("a", list.RemoveAndGet(0));
            Assert.Equal(new[] { "b", "c" }, list);
        }

        [Fact]
        public void SetHelpers_CompareContentsRegardlessOfOrder()
        {
            // Duplicates and order are ignored, and an extra element on either side makes the
            // lists differ.
            Assert.False(CollectionsUtil.AreDiffer(new List<int> { 1, 2, 2 }, new List<int> { 2, 1 }));
            Assert.True(CollectionsUtil.AreDiffer(new List<int> { 1, 2 }, new List<int> { 1, 2, 3 }));
            Assert.True(CollectionsUtil.AreDiffer(new List<int> { 1, 3 }, new List<int> { 1 }));

            // Every 2 is removed, and the 5 that is not in the list has no effect.
            Assert.Equal(new[] { 1, 3 }, new List<int> { 1, 2, 3, 2 }.GetAllExcept(new List<int> { 2, 5 }));

            var items = new List<int> { 1 };
            items.AddIfNotContains(1);
            items.AddIfNotContains(2);
            Assert.Equal(new[] { 1, 2 }, items);
        }

        [Fact]
        public void InitDictionary_KeysValuesByConverterLastWinsAndNullGivesEmpty()
        {
            // Keys come from the length, so "c" replaces "a" at key 1, leaving two entries; null
            // input gives an empty dictionary.
            var byLength = CollectionsUtil.InitDictionary<int, string>(new[] { "a", "bb", "c" }, s => s.Length);
            Assert.Equal(2, byLength.Count);
            Assert.Equal("c", byLength[1]);
            Assert.Equal("bb", byLength[2]);
            Assert.Empty(CollectionsUtil.InitDictionary<int, string>(null, s => s.Length));
        }

        [Fact]
        public void BitMask_IndexNIsBitNMinusOneAndIndexZeroIsNoBit()
        {
            // Index 1 sets bit 0 (1) and index 3 sets bit 2 (4), giving 0b101; index 41 sets bit
            // 40.
            var mask = BitMaskUtil.Add(BitMaskUtil.Add(0L, 1), 3);
            Assert.Equal(0b101L, mask);
            Assert.True(BitMaskUtil.Contains(mask, 3));
            Assert.False(BitMaskUtil.Contains(mask, 2));
            Assert.Equal(1L << 40, BitMaskUtil.Add(0L, 41));

            Assert.Equal(0b001L, BitMaskUtil.Remove(mask, 3));
            // Removing an index that is not set leaves the mask unchanged.
            Assert.Equal(mask, BitMaskUtil.Remove(mask, 2));

            // Index 0 adds no bit, and Contains treats it as always present.
            Assert.Equal(mask, BitMaskUtil.Add(mask, 0));
            Assert.True(BitMaskUtil.Contains(0L, 0));
        }

        [Fact]
        public void GetTimeMmSs_ShowsWholeMinutesAndTruncatedSeconds()
        {
            // 65.4 s gives 1 minute and 5 s, and 59.9 s truncates to 59 s, not 60.
            Assert.Equal("01:05", StringUtil.GetTimeMmSs(65.4f));
            Assert.Equal("00:59", StringUtil.GetTimeMmSs(59.9f));
        }

        [Fact]
        public void CreateTsvLine_JoinsByTabsAndEscapesNewLinesThatParseTsvRestores()
        {
            var line = ParsingUtil.CreateTsvLine("Email", "two\nlines", "");
            // The newline is written as a spaced backslash and "n", and the empty last field
            // leaves a trailing tab.
            Assert.Equal("Email\ttwo \\ n lines\t", line);
            // ParseTsv returns rows; the first one restores the three fields, newline and empty
            // field included.
            Assert.Equal(new[] { "Email", "two\nlines", "" }, ParsingUtil.ParseTsv(line)[0]);
        }
    }
}
