/*
 * Holds a start and an end bound, both inclusive, with start never after end. It offers
 * membership, overlap, intersection, union, hashing, and round-tripping between ranges and text in
 * "start-end" form. Ordering uses the comparer given at construction and equality uses the
 * equality comparer, while the static Min and Max use Comparer<T>.Default. Empty is one shared
 * default-to-default instance: Intersect returns it when there is no overlap, and Union recognises
 * it by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    public class RangeBase<T> : IEquatable<RangeBase<T>>
    {
        public static RangeBase<T> Empty
        {
            get { return _Empty; }
        }

        private static RangeBase<T> _Empty = new RangeBase<T>(default(T), default(T));

        private readonly IComparer<T> _Comparer;
        private readonly IEqualityComparer<T> _EqualityComparer;

        public RangeBase(T start, T end)
            : this(start, end, Comparer<T>.Default, EqualityComparer<T>.Default)
        {
        }

        public RangeBase(T start, T end, IComparer<T> comparer, IEqualityComparer<T> equalityComparer)
        {
            _Comparer = comparer;
            _EqualityComparer = equalityComparer;

            // Equal bounds are let through before ordering is checked, so a single-value range is
            // accepted even if the comparer disagrees with the equality comparer.
            if (!_EqualityComparer.Equals(start, end) && comparer.Compare(start, end) > 0)
            {
                throw new ArgumentException("Arguments are out of order");
            }

            Start = start;
            End = end;
        }

        public T End { get; protected set; }

        public T Start { get; protected set; }

        public bool Equals(RangeBase<T> other)
        {
            return other != null
                   && _EqualityComparer.Equals(Start, other.Start)
                   && _EqualityComparer.Equals(End, other.End);
        }

        public bool Contains(T value)
        {
            // Compare < 1 reads as <= and > -1 as >=, so both bounds are included: 1-3 contains 1,
            // 2 and 3.
            return _Comparer.Compare(Start, value) < 1 && _Comparer.Compare(End, value) > -1;
        }

        public bool Contains(RangeBase<T> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A range contains another when it starts no later and ends no earlier; equal ranges
            // contain each other.
            return _Comparer.Compare(Start, value.Start) < 1 && _Comparer.Compare(End, value.End) > -1;
        }

        public static T Max(T value1, T value2)
        {
            // On a tie, both Max and Min return value1.
            return Comparer<T>.Default.Compare(value1, value2) > -1 ? value1 : value2;
        }

        public static T Min(T value1, T value2)
        {
            return Comparer<T>.Default.Compare(value1, value2) < 1 ? value1 : value2;
        }

        public override int GetHashCode()
        {
            // A single-value range hashes on Start alone; otherwise the hash is (Start hash * 397)
            // XOR End hash, because * binds tighter than ^.
            int returnValue = Start.GetHashCode();

            if (_Comparer.Compare(Start, End) < 0)
            {
                returnValue = returnValue * 397 ^ End.GetHashCode();
            }

            return returnValue;
        }

        public RangeBase<T> Intersect(RangeBase<T> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Overlaps includes ranges that only touch, so 1-3 and 3-5 intersect to 3.
            return Overlaps(value)
                       ? new RangeBase<T>(Max(Start, value.Start), Min(End, value.End))
                       : Empty;
        }

        public bool Overlaps(RangeBase<T> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Inclusive comparisons: touching bounds count as overlapping, as does a single-value
            // range against itself.
            return _Comparer.Compare(End, value.Start) >= 0 && _Comparer.Compare(Start, value.End) <= 0;
        }

        public override string ToString()
        {
            // A single-value range prints as "5" and any other as "1-5"; these are the two forms
            // TryParse accepts.
            string format = _Comparer.Compare(Start, End) < 0 ? "{0}-{1}" : "{0}";
            return string.Format(CultureInfo.InvariantCulture, format, Start, End);
        }

        /// <summary>
        /// Returns false rather than throwing. Null or empty text and text with more than one '-'
        /// are rejected without an attempt. Conversion errors and out-of-order bounds such as "5-1"
        /// are caught and logged.
        /// </summary>
        public static bool TryParse(string value, out RangeBase<T> result)
        {
            bool returnValue = false;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                string[] parts = value.Split(new char[] {'-'});

                try
                {
                    switch (parts.Length)
                    {
                        case 1:
                            T item = (T) SystemTypeConverter<T>.Default.ConvertFromString(value);
                            result = new RangeBase<T>(item, item);
                            returnValue = true;
                            break;
                        case 2:
                            result = new RangeBase<T>((T) SystemTypeConverter<T>.Default.ConvertFromString(parts[0]),
                                                      (T) SystemTypeConverter<T>.Default.ConvertFromString(parts[1]));
                            returnValue = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DebugX.WriteLine("{0}.TryParse - {1}", typeof(RangeBase<T>).FriendlyName(), ex.Message);
                    returnValue = false;
                }
            }

            return returnValue;
        }

        public RangeBase<T> Union(RangeBase<T> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            RangeBase<T> returnValue;

            // These are reference checks, so only the shared Empty instance is skipped; any other
            // default-to-default range is included in the span.
            if (this == Empty)
            {
                returnValue = value;
            }
            else if (value == Empty)
            {
                returnValue = this;
            }
            else
            {
                // The result spans both ranges and any gap between them, so 1-3 with 7-9 gives
                // 1-9.
                returnValue = new RangeBase<T>(Min(Start, value.Start), Max(End, value.End));
            }

            return returnValue;
        }

        /// <summary>
        /// Moves one bound in place while keeping Start &lt;= End; unlike the constructor, there is
        /// no equality shortcut.
        /// </summary>
        internal void UpdateEnd(T value)
        {
            if (_Comparer.Compare(Start, value) > 0)
            {
                throw new ArgumentException("Arguments are out of order");
            }

            End = value;
        }

        internal void UpdateStart(T value)
        {
            if (_Comparer.Compare(End, value) < 0)
            {
                throw new ArgumentException("Arguments are out of order");
            }

            Start = value;
        }
    }
}
