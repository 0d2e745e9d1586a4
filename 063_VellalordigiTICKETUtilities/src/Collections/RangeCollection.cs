namespace Vellalor.digiTICKET.Utilities.Collections {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Represents a collection of ranges, that ignores
    /// duplicate items, and combines overlapping and 
    /// adjoining ranges.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [TypeConverter(typeof(Converters.TypeConverters.RangeCollectionTypeConverter))]
    public class RangeCollection<T> :
        ICollection<Range<T>>,
        ICloneable<RangeCollection<T>>,
        INotifyCollectionChanged
        where T : IComparable<T>, IEquatable<T> {

        /// <summary>
        /// Bit flags: MERGE_PREVIOUS and MERGE_NEXT can both be set, giving 3 when a new range
        /// bridges two neighbours.
        /// </summary>
        private const int MERGE_NONE = 0;
        private const int MERGE_PREVIOUS = 1;
        private const int MERGE_NEXT = 2;

        /// <summary>
        /// Gets the number concrete <see cref="T"/> values represented by this collection
        /// </summary>
        public int RangeItemCount { get { return System.Linq.Enumerable.Sum(this, x => x.Count); } }

        /// <summary>
        /// Gets the concrete <see cref="T"/> values represented by this collection
        /// </summary>
        /// <remarks>
        /// This can be a long process depending on the number of items
        /// represented by this collection - often called exploding the collection.
        /// </remarks>
        public IEnumerable<T> Items { get { return this._InternalCollection.SelectMany(x => x); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeCollection{T}"/> class.
        /// </summary>
        public RangeCollection() {
            this._RangeStartComparer = new RangeStartComparer();
            this._RangeContainsComparer = new RangeContainsComparer();
            this._InternalCollection = new List<Range<T>>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeCollection{T}"/> class with a single
        /// item range.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public RangeCollection(Range<T> item)
            : this() {
            this.Add(item);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeCollection{T}"/> class.
        /// </summary>
        /// <param name="collection">The collection of ranges to add.</param>
        /// <exception cref="System.ArgumentNullException">collection;The specified 
        /// parameter cannot be null.</exception>
        /// <exception cref="System.InvalidOperationException">Range overlaps another range in list</exception>
        /// <remarks>
        /// When adding individual ranges, if the start and end of two ranges touch,
        /// they will be merged based on the step method defined by type <see cref="T"/>
        /// </remarks>
        public RangeCollection(IEnumerable<Range<T>> collection)
            : this() {
            this.AddRange(collection);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeCollection{T}"/> class.
        /// </summary>
        /// <param name="collection">The collection of items to add.</param>
        /// <exception cref="System.ArgumentNullException">collection;The specified 
        /// parameter cannot be null.</exception>
        /// <exception cref="System.InvalidOperationException">Range overlaps another range in list</exception>
        /// <remarks>
        /// When adding individual items, a range of a single item is added. If the next sequential
        /// item is also added, the ranges will be merged based on the step method defined by type <see cref="T"/>
        /// </remarks>
        public RangeCollection(IEnumerable<T> collection)
            : this() {
            this.Add(collection);
        }

        /// <summary>
        /// Creates a new range collection that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a deep copy of this instance.
        /// </returns>
        public RangeCollection<T> Clone() {
            var result = new RangeCollection<T>();
            foreach (Range<T> item in this._InternalCollection) {
                // Copies only the ranges, so listeners on CollectionChanged are not carried over
                // to the clone.
                result._InternalCollection.Add(new Range<T>(item.Start, item.End));
            }
            return result;
        }
        object ICloneable.Clone() {
            return this.Clone();
        }

        /// <summary>
        /// Kept sorted by Start with no overlapping ranges; Add and the binary searches rely on
        /// this.
        /// </summary>
        private readonly List<Range<T>> _InternalCollection;
        private readonly IComparer<Range<T>> _RangeStartComparer, _RangeContainsComparer;

        /// <summary>
        /// Adds a Range to the collection. If the collection already contains any part of
        /// this range, or an adjoining range, the ranges will be adjusted to combine this range
        /// and existing ranges
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="System.ArgumentNullException">item</exception>
        /// <exception cref="System.InvalidOperationException">Range overlaps another range in list</exception>
        /// <remarks>
        /// When adding individual items, a range of a single item is added. If the next sequential
        /// item is also added, the ranges will be merged based on the step method defined by type <see cref="T"/>
        /// </remarks>
        public void Add(Range<T> item) {
            if (item == null)
            { throw new ArgumentNullException("item"); }

            // idx is where item would sit in Start order, so the existing range at idx starts at
            // or after item.Start.
            int idx = this._InternalCollection.GetBinaryInsertIndex(item, this._RangeStartComparer, false);
            // Rejects an overlap with the next range, which begins at or before item.End, or with
            // the previous range, which ends at or after item.Start. Adding a range that is
            // already contained therefore throws rather than being ignored.
            if ((idx < this._InternalCollection.Count && item.End.CompareTo(this._InternalCollection[idx].Start) >= 0)
                || (idx > 0 && item.Start.CompareTo(this._InternalCollection[idx - 1].End) <= 0)) {
                throw new InvalidOperationException("Range overlaps another range in list");
            }

            int mergeFlags = MERGE_NONE;
            Range<T> nextRange = null, previousRange = null;

            // Adjoining elements can be merged (e.g. 1-5, 6-10 can become 1-10),
            // which means we need to check the item that would take the element, and the one before it.
            // We then merge the nearest value (if any) to the end of the current one (if adjoining).
            if (idx < this._InternalCollection.Count) {
                nextRange = this._InternalCollection[idx];
                // Adjoining means the step after item.End equals the next range's start, so 1-5
                // followed by 6-10 merges into 1-10.
                if (Converters.TypeConverters.RangeTypeConverter<T>.GetNext(item.End).CompareTo(nextRange.Start) == 0) {
                    // item itself is changed, so a Range passed in by the caller is altered after
                    // a merge.
                    item.UpdateEnd(nextRange.End);
                    mergeFlags |= MERGE_NEXT;
                }
            }
            if (idx > 0) {
                previousRange = this._InternalCollection[idx - 1];
                // The previous range is only checked for adjoining on the end; an overlap with it
                // was rejected above.
                if (Converters.TypeConverters.RangeTypeConverter<T>.GetPrevious(item.Start).CompareTo(previousRange.End) == 0) {
                    item.UpdateStart(previousRange.Start);
                    mergeFlags |= MERGE_PREVIOUS;
                }
            }

            if (mergeFlags == MERGE_NONE) {
                this._InternalCollection.Insert(idx, item);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, item, idx));
            } else {
                // The current range needs to be merged with another in the collection. Modifying existing items.
                if ((mergeFlags & MERGE_PREVIOUS) != MERGE_NONE) {
                    // When merging with the previous range, the merged range takes the previous
                    // range's slot.
                    this._InternalCollection[idx - 1] = item;
                    if ((mergeFlags & MERGE_NEXT) != MERGE_NONE) {
                        // With both merges, the next range is already covered by item and is
                        // removed. The Remove event is raised before the Replace event.
                        this._InternalCollection.RemoveAt(idx); // previousRange was updated, so remove duplicate nextRange
                        this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Remove, new[] { nextRange }, idx));
                    }
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Replace, new[] { item }, new[] { previousRange }, idx - 1));
                } else {
                    // Merging only with the next range replaces it in place, so the index is
                    // unchanged.
                    this._InternalCollection[idx] = item;
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Replace, new[] { item }, new[] { nextRange }, idx));
                }
            }

        }


        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        public void Clear() {
            this._InternalCollection.Clear();
            // A single Reset is raised, not one event per removed range.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(Range<T>[] array, int arrayIndex) {
            this._InternalCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Finds any range that overlaps value, not only one equal to it.
        /// </summary>
        private int IndexOfContains(Range<T> value) {
            return this._InternalCollection.BinaryIndexOf(value, this._RangeContainsComparer);
        }
        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// true if <paramref name="value"/> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false. This method also returns false if <paramref name="value"/> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        /// <param name="value">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        public bool Remove(Range<T> value) {
            bool result = false;
            if (value != null) {
                int idx = this.IndexOfContains(value);
                if (idx > -1) {
                    Range<T> found = this._InternalCollection[idx];
                    Range<T> before = value.Start.CompareTo(found.Start) < 0 ? new Range<T>(value.Start, Range<T>.GetPrevious(found.Start)) : null;
                    Range<T> after = value.End.CompareTo(found.End) > 0 ? new Range<T>(Range<T>.GetNext(found.End), value.End) : null;
                    if (before != null || after != null) {
                        value = new Range<T>(before != null ? found.Start : value.Start, after != null ? found.End : value.End);
                    }
                    // An exact match removes the whole range; otherwise only the part covered by
                    // value is cut out.
                    if (this._InternalCollection[idx].Equals(value)) {
                        this._InternalCollection.RemoveAt(idx);
                        this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Remove, new[] { value }, idx));
                    } else {
                        // value has been clipped to lie inside original; parts outside it are
                        // removed below.
                        Range<T> original = this._InternalCollection[idx];
                        if (value.Start.Equals(original.Start)) {
                            // Trim from the front: removing 1-3 from 1-10 leaves 4-10.
                            Range<T> modified = new Range<T>(Range<T>.GetNext(value.End), original.End);
                            this._InternalCollection[idx] = modified;
                            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Replace, modified, original, idx));
                        } else {
                            // Split: removing 4-5 from 1-10 gives 1-3 and 6-10. If value reaches
                            // original.End, only the first part is kept.
                            Range<T> first = new Range<T>(original.Start, Range<T>.GetPrevious(value.Start));
                            Range<T> second = null;
                            this._InternalCollection[idx] = first;
                            if (!original.End.Equals(value.End)) {
                                second = new Range<T>(Range<T>.GetNext(value.End), original.End);
                                this._InternalCollection.Insert(idx + 1, second);
                            }
                            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                                            NotifyCollectionChangedAction.Replace, first, original, idx));
                            if (second != null) {
                                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                                            NotifyCollectionChangedAction.Add, second, idx + 1));
                            }
                        }
                    }
                    if (before != null) { this.Remove(before); }
                    if (after != null) { this.Remove(after); }
                    result = true;
                }
            }
            return result;
        }


        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
        /// </returns>
        public int Count { get { return this._InternalCollection.Count; } }


        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
        /// </summary>
        /// <returns>
        /// true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly { get { return false; } }


        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
        /// </summary>
        /// <returns>
        /// true if <paramref name="value"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
        /// </returns>
        /// <param name="value">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
        public bool Contains(Range<T> value) {
            // true only when a single stored range covers all of value.
            int idx = this.IndexOfContains(value);
            return idx > -1 && this._InternalCollection[idx].Start.CompareTo(value.Start) <= 0
                && this._InternalCollection[idx].End.CompareTo(value.End) >= 0;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection/
        /// </returns>
        public IEnumerator<Range<T>> GetEnumerator() {
            return this._InternalCollection.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #region Single Range
        /// <summary>
        /// Adds a single value within the values given.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(T item) {
            // A single value becomes a one-item range, which merges with an adjoining range, for
            // example 5 next to 1-4.
            this.Add(new Range<T>(item, item));
        }

        /// <summary>
        /// Adds the ranges within the collection given
        /// </summary>
        /// <param name="collection">The collection of ranges to add.</param>
        public void AddRange(IEnumerable<Range<T>> collection) {
            if (collection == null)
            { throw new ArgumentNullException("collection"); }
            // Ranges are added one at a time, so an overlap throws partway through and leaves the
            // earlier ranges added.
            foreach (var item in collection) {
                this.Add(item);
            }
        }
        /// <summary>
        /// Adds the values within the collection given.
        /// </summary>
        /// <param name="collection">The collection of items to add.</param>
        /// <remarks>
        /// This will index the items within the collection into ranges before adding
        /// </remarks>
        public void Add(IEnumerable<T> collection) {
            if (collection == null)
            { throw new ArgumentNullException("collection"); }
            foreach (var item in collection) {
                // A duplicate value overlaps an existing range and throws rather than being
                // ignored.
                this.Add(new Range<T>(item, item));
            }
        }

        /// <summary>
        /// Removes the value from the collection, returning whether the collection did contain the item.
        /// </summary>
        /// <param name="value">The item to remove.</param>
        /// <returns></returns>
        public bool Remove(T value) {
            var result = false;
            // Skips the search when the collection is empty.
            if (Count > 0) {
                result = Remove(new Range<T>(value, value));
            }
            return result;
        }

        /// <summary>
        /// Determines whether [contains] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool Contains(T value) {
            return this.Contains(new Range<T>(value, value));
        }
        #endregion

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs) {
            // A local copy keeps the handler from becoming null between the check and the call if
            // a listener unsubscribes on another thread.
            NotifyCollectionChangedEventHandler tempEvent = this.CollectionChanged;
            if (tempEvent != null) {
                tempEvent(this, eventArgs);
            }
        }

        /// <summary>
        /// Converts this collection to a one-dimensional array of <see cref="T"/>
        /// </summary>
        /// <returns>
        /// a one-dimensional array of <see cref="T"/> presenting all elements within ranges.
        /// </returns>
        public T[] ToItemArray() {
            return this.SelectMany(x => x.ToArray()).ToArray();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() {
            // The converter's result is replaced by an empty string when it returns null.
            return Converters.TypeConverters.RangeCollectionTypeConverter<T>.Default.ConvertToString(this) ?? String.Empty;
        }

        /// <summary>
        /// Parses the specified string representation to an object of the 
        /// current type. If the value is null this fails. If the value is empty,
        /// an empty collection is returned.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A new range collection, parsing the value given.</returns>
        public static RangeCollection<T> Parse(string value) {
            if (value == null)
            { throw new ArgumentNullException("value"); }
            if (value == String.Empty) {
                return new RangeCollection<T>();
            } else {
                var result = new RangeCollection<T>();
                // The separator is culture-dependent, so text written under one culture may not
                // parse under another.
                foreach (var range in value.Split(new []{CultureInfo.CurrentCulture.TextInfo.ListSeparator}, StringSplitOptions.RemoveEmptyEntries)) {
                    result.Add(Range<T>.Parse(range));
                }
                return result;
            }
        }
        /// <summary>
        /// Tries to parse a <paramref name="value"/> to one of type <see cref="RangeCollection{T}" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the value is successfully parsed, else false.</returns>
        public static bool TryParse(string value, out RangeCollection<T> result) {
            if (value == null) {
                result = null;
            } else if (value == String.Empty) { 
                result = new RangeCollection<T>();
            } else {
                var tempResult = new RangeCollection<T>();
                // The first range that fails to parse makes the whole result null. Overlapping
                // ranges also make the result null.
                foreach (var rangeStr in value.Split(new[] {CultureInfo.CurrentCulture.TextInfo.ListSeparator}, StringSplitOptions.RemoveEmptyEntries)) {
                    Range<T> temp;
                    if (!Range<T>.TryParse(rangeStr, out temp)) {
                        tempResult = null;
                        break;
                    }
                    try {
                        tempResult.Add(temp);
                    } catch (InvalidOperationException) {
                        tempResult = null;
                        break;
                    }
                }
                result = tempResult;

            }
            return result != null;
        }


        #region Methods and nested classes

        /// <summary>
        /// Orders by Start only, with nulls sorted last.
        /// </summary>
        private class RangeStartComparer : IComparer<Range<T>> {
            public int Compare(Range<T> x, Range<T> y) {
                int result = 0;
                if (object.ReferenceEquals(x, y)) {
                    result = 0;
                } else if (x == null) {
                    result = 1;
                } else if (y == null) {
                    result = -1;
                } else {
                    result = x.Start.CompareTo(y.Start);
                }

                return result;
            }
        }

        /// <summary>
        /// Treats overlapping ranges as equal so a binary search finds one that overlaps. This
        /// relies on the stored ranges never overlapping each other.
        /// </summary>
        private class RangeContainsComparer : IComparer<Range<T>> {
            public int Compare(Range<T> x, Range<T> y) {

                int result = 0;
                if (object.ReferenceEquals(x, y)) {
                    result = 0;
                } else if (x == null) {
                    result = 1;
                } else if (y == null) {
                    result = -1;
                } else {
                    // the ranges equal if any part of x are within y
                    int temp_result = x.Start.CompareTo(y.Start);
                    if (temp_result > 0) {
                        // x starts after y: they overlap if x begins no later than y ends;
                        // otherwise x sorts after y.
                        result = x.Start.CompareTo(y.End) <= 0 ? 0 : 1;
                    } else if (temp_result < 0) {
                        // x starts before y: they overlap if x reaches y's start.
                        result = x.End.CompareTo(y.Start) >= 0 ? 0 : -1;
                    } else {
                        result = 0;
                    }
                }

                return result;
            }
        }
        #endregion
    }
}
