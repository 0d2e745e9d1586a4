/*
 * An inclusive range of values that can be counted, enumerated step by step and split around a
 * sub-range, building on the bounds, comparison and parsing of RangeBase<T>. Stepping between
 * neighbouring values goes through RangeTypeConverter<T>.GetNext and GetPrevious, so walking and
 * splitting depend on that converter handling T. Count walks the range once and caches the result
 * together with the bounds it was computed for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    [System.ComponentModel.TypeConverter(typeof(RangeCollectionTypeConverter))]
    public sealed class Range<T> : RangeBase<T>, IEquatable<Range<T>>, IEnumerable<T> where T : IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// Bounds the cached _Count was computed for. Start and End can change through the base
        /// class, so EnsureCount compares against these.
        /// </summary>
        private T _CountEnd = default(T);

        private T _CountStart = default(T);
        public int Count
        {
            get
            {
                EnsureCount();
                return _Count;
            }
        }

        /// <summary>
        /// A value of -1 marks the count as not yet computed.
        /// </summary>
        private int _Count = -1;

        public Range(T start, T end)
            : base(start, end)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return GetItems(Start, End).GetEnumerator();
        }

        public bool Equals(Range<T> other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Recounts by walking every value from Start to End; for example 3..7 steps through 3, 4,
        /// 5, 6 and 7 and gives 5. The walk is skipped while the bounds still match the cached
        /// ones.
        /// </summary>
        private void EnsureCount()
        {
            if (_Count == -1 ||
                !object.Equals(_CountStart, Start) ||
                !object.Equals(_CountEnd, End))
            {
                _Count = GetItems(Start, End).Count();
                _CountStart = Start;
                _CountEnd = End;
            }
        }

        /// <summary>
        /// Cuts this range around value. Splitting 1-10 by 4-6 gives 1-3, then 4-6 only when
        /// includeValueInSplit is true, then 7-10. A part is left out when value reaches that edge,
        /// so splitting 1-10 by 1-10 without the value gives nothing. The value must lie within
        /// this range, or InvalidOperationException is thrown.
        /// </summary>
        public IEnumerable<Range<T>> Split(Range<T> value, bool includeValueInSplit)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            List<Range<T>> returnValue = new List<Range<T>>();

            if (!this.Contains(value))
            {
                throw new InvalidOperationException("Range does not contain value");
            }

            if (Start.CompareTo(value.Start) < 0)
            {
                returnValue.Add(new Range<T>(Start, RangeTypeConverter<T>.GetPrevious(value.Start)));
            }

            if (includeValueInSplit)
            {
                returnValue.Add(new Range<T>(value.Start, value.End));
            }

            if (End.CompareTo(RangeTypeConverter<T>.GetNext(value.End)) >= 0)
            {
                returnValue.Add(new Range<T>(RangeTypeConverter<T>.GetNext(value.End), End));
            }

            return returnValue;
        }

        private static IEnumerable<T> GetItems(T start, T end)
        {
            for (T index = start; (end).CompareTo(index) >= 0; index = GetNext(index))
            {
                yield return index;
            }
        }

        internal static T GetNext(T value)
        {
            return RangeTypeConverter<T>.GetNext(value);
        }

        internal static T GetPrevious(T value)
        {
            return RangeTypeConverter<T>.GetPrevious(value);
        }

        /// <summary>
        /// Accepts "5" as the single-value range 5-5 and "1-5" as 1 to 5. Text with more than one
        /// '-' is rejected, and conversion failures from the type converter propagate to the
        /// caller.
        /// </summary>
        public static Range<T> Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            Range<T> returnValue;

            string[] parts = value.Split('-');

            switch (parts.Length)
            {
                case 1:
                    T item = (T)SystemTypeConverter<T>.Default.ConvertFromString(value);
                    returnValue = new Range<T>(item, item);
                    break;
                case 2:
                    returnValue = new Range<T>((T)SystemTypeConverter<T>.Default.ConvertFromString(parts[0]),
                                               (T)SystemTypeConverter<T>.Default.ConvertFromString(parts[1]));
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                    "Invalid range '{0}'", value));
            }

            return returnValue;
        }

        public static bool TryParse(string value, out Range<T> result)
        {
            RangeBase<T> returnValue;
            // Parses through RangeBase<T>.TryParse, which catches failures, then copies the bounds
            // into a new Range<T>.
            result = TryParse(value, out returnValue) ? new Range<T>(returnValue.Start, returnValue.End) : null;
            return result != null;
        }
    }
}
