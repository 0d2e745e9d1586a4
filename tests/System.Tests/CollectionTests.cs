/*
 * Pins down the behaviour of the shared collection bases through small subclasses.
 * CollectionBase<T> writes through to the list it wraps, and DictionaryBase copies its source on
 * first use. LazyReadOnlyDictionary counts a key as present only when its lookup succeeds, and a
 * HID UsageRange ends at its upper bound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace System.Tests
{
    // 010's CollectionBase<T>, the base of 048's OrderBy and StatementCollection.
    public class CollectionBaseTests
    {
        class Names : CollectionBase<string>
        {
            /// <summary>
            /// Wraps the given list with a case-insensitive comparer.
            /// </summary>
            public Names(IList<string> items) : base(items, StringComparer.OrdinalIgnoreCase) { }
        }

        [Fact]
        public void KeepsOrderMatchesThroughItsComparerAndWritesIntoTheGivenList()
        {
            var source = new List<string> { "a", "B" };
            var names = new Names(source);
            // Add writes into the source list, which is the store itself.
            names.Add("c");
            Assert.Equal(new[] { "a", "B", "c" }, source);
            Assert.True(names.Contains("b"));
            // Remove matches case-insensitively and takes a; a second call finds nothing.
            Assert.True(names.Remove("A"));
            Assert.False(names.Remove("A"));
            Assert.Equal(2, names.Count);

            var copy = new object[3];
            ((ICollection)names).CopyTo(copy, 1);
            Assert.Equal(new object[] { null, "B", "c" }, copy);

            names.Clear();
            // Clear empties the source list too.
            Assert.Empty(source);
        }
    }

    // 010's DictionaryBase<TKey, TValue>, the base of 039's MVC ViewContext.
    public class DictionaryBaseTests
    {
        class Settings : DictionaryBase<string, int>
        {
            public Settings(IDictionary<string, int> items) : base(items, StringComparer.OrdinalIgnoreCase) { }
        }

        [Fact]
        public void CopiesItsSourceOnFirstUseAndMatchesKeysThroughItsComparer()
        {
            var source = new Dictionary<string, int> { { "Width", 1 } };
            var settings = new Settings(source);
            // Height is added after construction but before first use and is still seen, because
            // the copy is taken then.
            source["Height"] = 2;
            Assert.Equal(2, settings["HEIGHT"]);
            settings.Add("depth", 3);
            // depth went into the copy only.
            Assert.False(source.ContainsKey("depth"));
            // Depth clashes with depth under the case-insensitive comparer.
            Assert.Throws<ArgumentException>(() => settings.Add("Depth", 4));
            ICollection<KeyValuePair<string, int>> pairs = settings;
            // Removing a pair needs the value to match as well: 9 fails and 1 succeeds, while the
            // key matches despite its case.
            Assert.False(pairs.Remove(new KeyValuePair<string, int>("width", 9)));
            Assert.True(pairs.Remove(new KeyValuePair<string, int>("width", 1)));

            var clash = new Settings(new Dictionary<string, int> { { "a", 1 }, { "A", 2 } });
            // a and A collide once copied into the case-insensitive store, and the copy happens on
            // first use, here Count.
            Assert.Throws<ArgumentException>(() => clash.Count);
        }
    }

    // 010's LazyReadOnlyDictionary<TKey, TValue>, the base of the HID reports (HidReportBase).
    public class LazyReadOnlyDictionaryTests
    {
        class Squares : LazyReadOnlyDictionary<int, int>
        {
            /// <summary>
            /// Every key gets its square, but only non-negative keys report success: -2 gives 4 and
            /// false.
            /// </summary>
            protected override bool TryGetValueInternal(int key, out int value)
            {
                value = key * key;
                return key >= 0;
            }
        }

        [Fact]
        public void AKeyLookedUpWithoutAValueIsNotContained()
        {
            var squares = new Squares();
            Assert.False(squares.TryGetValue(-2, out var square));
            // The failed lookup is not remembered as present.
            Assert.False(squares.ContainsKey(-2));
            Assert.True(squares.ContainsKey(3));
        }
    }

    // 010's HID UsageRange, whose usages a HID report field (UsageRangeFields) lists.
    public class UsageRangeTests
    {
        [Fact]
        public void ARangeEndingAtFFFFStopsThere()
        {
            var range = new System.Native.DeviceManagement.Hid.UsageRange(
                System.Native.DeviceManagement.Hid.Headers.HID_USAGE_PAGE.UNDEFINED, 0xFFFE, 0xFFFF);
            // Take(3) asks for one more than the range holds; exactly two come back, so stepping
            // stops at 0xFFFF instead of wrapping to 0.
            Assert.Equal(new ushort[] { 0xFFFE, 0xFFFF }, range.Take(3).Select(x => x.UsageId));
        }
    }
}
