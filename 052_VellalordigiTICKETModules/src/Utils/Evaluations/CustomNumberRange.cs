/*
 * Represents an inclusive range of integers, optionally limited to its even or odd members, and
 * parses it from and prints it as text such as "7", "2-10" or "E2-10". Parsing splits the text on
 * the hyphen and reads an optional subset letter before the first bound. It then builds the range
 * through the constructor, which orders the bounds and picks the parity predicate. Comparing two
 * ranges uses all three parts, while comparing with an int, through Equals or the == operators,
 * asks whether the range contains it.
 */
namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
    using System;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Modules.Utils;
    using Vellalor.digiTICKET.Utilities;

    [TypeConverter(typeof(CustomNumberRangeTypeConverter))]
    public class CustomNumberRange : IEquatable<CustomNumberRange>, IEquatable<int>, IComparable<CustomNumberRange>
    {
        /// <summary>
        /// Covers only 0 but accepts only odd numbers, so Contains returns false for every value.
        /// </summary>
        public static readonly CustomNumberRange Empty = new CustomNumberRange(0, 0, 'O');
        public static readonly CustomNumberRange All = new CustomNumberRange(int.MinValue, int.MaxValue);
        private const char NULL = '\0';
        /// <summary>
        /// Chosen from Subset in the constructor; null means no parity restriction.
        /// </summary>
        private Func<int, bool> _SubsetPredicate;

        public int From { get; private set; }
        public int To { get; private set; }
        public char Subset { get; private set; }

        /// <summary>
        /// Reversed bounds are logged and swapped, so (10, 3) becomes From 3, To 10. An unknown
        /// subset letter makes GetSubsetPredicate throw here.
        /// </summary>
        internal CustomNumberRange(int from, int to, char subset = NULL)
        {
            if (from > to)
            {
                DebugX.WriteLine(string.Format("Invalid Range {0}-{1}", from, to));
                var temp = from;
                from = to;
                to = temp;
            }
            if (from > to)
                throw new ArgumentOutOfRangeException("from");
            From = from;
            To = to;
            Subset = subset;
			_SubsetPredicate = GetSubsetPredicate(Subset);
        }

        #region IComparable<Range> Members
        /// <summary>
        /// Orders by From, then by To; Subset is not compared, so 2-10 and E2-10 compare as 0
        /// although Equals returns false for them. A null other sorts first.
        /// </summary>
        public int CompareTo(CustomNumberRange other)
        {
            int result;
            if (other == null)
                result = 1;
            else if (object.ReferenceEquals(this, other))
                result = 0;
            else
            {
                result = From.CompareTo(other.From);
                if (result == 0)
                    result = To.CompareTo(other.To);
            }
            return result;
        }
        #endregion

        #region IEquatable<Range> Members
        public bool Equals(CustomNumberRange other)
        {
            return From == other.From && To == other.To && Subset == other.Subset;
        }

        #endregion

        /// <summary>
        /// Tests containment rather than equality: the range 1-5 equals 4.
        /// </summary>
        public bool Equals(int other)
        {
            return Contains(other);
        }

        /// <summary>
        /// Routes through the == operators, so an int argument is tested with Contains and any
        /// other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result;
            var other = obj as CustomNumberRange;
            if (other != null)
                result = this == other;
            else if (obj is int)
                result = this == (int)obj;
            else
                result = false;
            return result;
        }

        /// <summary>
        /// CompareTo below 1 means From &lt;= value, and above -1 means To &gt;= value, so both
        /// bounds are inclusive; E2-10 contains 2 and 10 but not 5.
        /// </summary>
        public bool Contains(int value)
        {
            return From.CompareTo(value) < 1
                && To.CompareTo(value) > -1
                && (_SubsetPredicate == null || _SubsetPredicate(value));
        }

        
        /// <summary>
        /// Mixes all three parts that Equals compares, so ranges that Equals treats as equal get
        /// the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = (Subset.GetHashCode() * 397);
                result = result ^ (From.GetHashCode() * 397);
                result = result ^ To.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// A single-value range prints only the number and drops any subset letter; otherwise the
        /// letter, if any, prefixes "from-to", as in "E2-10".
        /// </summary>
        public override string ToString()
        {
            return (From == To) ? string.Format("{0}", From) : string.Format("{0}{1}-{2}", (Subset != NULL) ? Subset.ToString() : string.Empty, From, To);
        }

        /// <summary>
        /// Unlike the constructor, this does not swap reversed bounds; Subset and its predicate
        /// stay unchanged.
        /// </summary>
        internal void Modify(int from, int to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// The null char yields no predicate, 'E' selects even and 'O' odd; any other character
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static Func<int, bool> GetSubsetPredicate(char subset)
        {
            Func<int, bool> result;
            switch (subset.ToUpper())
            {
                case NULL:
                    result = null;
                    break;
                case 'E':
                    result = IsEven;
                    break;
                case 'O':
                    result = IsOdd;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("subset");
            }
            return result;
        }

        private static bool IsEven(int value) { return value % 2 == 0; }
        private static bool IsOdd(int value) { return value % 2 == 1; }

        /// <summary>
        /// Reads the first part of a "from-to" text: a leading digit means a plain number,
        /// otherwise the first char is the subset letter and the rest is parsed, so "E2" gives 2
        /// and 'E'. A lone non-digit char fails.
        /// </summary>
        private static bool TryParseFrom(string value, out int result, out char subset)
        {
            var success = false;
            result = 0;
            subset = NULL;
            if (!string.IsNullOrEmpty(value))
            {
                if (char.IsDigit(value[0]))
                {
                    success = TryParse(value, out result);
                }
                else if (value.Length > 1)
                {
                    subset = value[0];
                    success = TryParse(value.Substring(1), out result);
                }
            }
            return success;
        }

        public static bool TryParse(string value, out CustomNumberRange result)
        {
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                // A negative bound adds another hyphen: "-5" splits into an empty part and "5" and
                // fails in TryParseFrom, and a text with three parts leaves result null.
                var splitValues = value.Split('-');
                // Catches constructor exceptions, such as for "X1-3" whose letter
                // GetSubsetPredicate rejects, and reports failure instead.
                try
                {
                    int fromInt;
                    int toInt;
                    char subset;
                    switch (splitValues.Length)
                    {
                        case 1:
                            if (TryParse(splitValues[0], out fromInt))
                                result = new CustomNumberRange(fromInt, fromInt);
                            break;
                        case 2:
                            if (TryParseFrom(splitValues[0], out fromInt, out subset) && TryParse(splitValues[1], out toInt))
                                result = new CustomNumberRange(fromInt, toInt, subset);
                            break;
                    }
                }
                catch { result = null; }
            }
            return result != null;
        }

        public static CustomNumberRange Parse(string value)
        {
            CustomNumberRange result;
            if (!TryParse(value, out result))
                throw new FormatException(string.Format("Invalid number range \"{0}\"", value));
            return result;
        }

        /// <summary>
        /// Checks identity and nulls first, so Equals is only called on a non-null left.
        /// </summary>
        public static bool operator ==(CustomNumberRange left, CustomNumberRange right)
        {
            bool result;
            if (object.ReferenceEquals(left, right))
                result = true;
            else if (object.Equals(left, null))
                result = object.Equals(right, null);
            else if (object.Equals(right, null))
                result = false;
            else
                result = left.Equals(right);
            return result;
        }

        public static bool operator !=(CustomNumberRange left, CustomNumberRange right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Tests containment: 4 == range 1-5 is true, and a null range contains nothing.
        /// </summary>
        public static bool operator ==(int left, CustomNumberRange right)
        {
            return right != null && right.Contains(left);
        }

        public static bool operator !=(int left, CustomNumberRange right)
        {
            return !(left == right);
        }

        public static bool operator ==(CustomNumberRange left, int right)
        {
            return left != null && left.Contains(right);
        }

        public static bool operator !=(CustomNumberRange left, int right)
        {
            return !(left == right);
        }

        private static bool TryParse(string text, out int result)
        {
            return int.TryParse(text, out result);
        }
    }
}
