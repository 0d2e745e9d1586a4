using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Parsing;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes
{
    /// <summary>
    /// Represents a range of numbers (inclusive).
    /// A subset predicate is used to filter the numbers individually.
    /// </summary>
    [TypeConverter(typeof(NumberRangeConverter))]
    public class NumberRange:IEquatable<NumberRange>,IEquatable<Int32>,IComparable<NumberRange>
    {
        /// <summary>
        /// Null means no subset filter, so Contains checks only the bounds.
        /// </summary>
        private Func<Int32,Boolean> _SubsetPredicate;
        private const char NULL='\0';

        /// <summary>
        /// Gets a <see cref="NumberRange"/> object that contains all numbers.
        /// </summary>
        public static NumberRange All
        {
            get
            {
                return _All;
            }
        }

        /// <summary>
        /// Gets a <see cref="NumberRange"/> object that contains no numbers.
        /// </summary>
        public static NumberRange Empty
        {
            get
            {
                return _Empty;
            }
        }

        /// <summary>
        /// 0 is not odd, so this range of 0..0 with the 'O' filter contains no number at all.
        /// </summary>
        private static NumberRange _Empty=new NumberRange(0,0,'O');

        /// <summary>
        /// Spans every Int32 with no filter, so Contains is true for any value.
        /// </summary>
        private static NumberRange _All=new NumberRange(Int32.MinValue,Int32.MaxValue,NULL);

        #region NumberRange Methods

        /// <summary>
        /// Gets the ordered pair of the starting value of the number range.
        /// </summary>
        public Int32 From
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the ordered pair of the ending value of the number range.
        /// </summary>
        public Int32 To
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the filter of the subset used to filter the numbers in the number range.
        /// </summary>
        public Char Subset
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Bounds given in reverse are swapped rather than rejected, so (9, 3) becomes 3..9. The
        /// subset must be NULL, 'E' or 'O' in either case, or GetSubsetPredicate throws.
        /// </summary>
        internal NumberRange(Int32 from, Int32 to, Char subset)
        {
            if (from>to)
            {
                DebugX.WriteLine("{0}.ctor - Invalid Range {1}-{2}",nameof(NumberRange),from,to);
                Int32 swap=from;
                from=to;
                to=swap;
            }
            if (from>to)
            {
                throw new ArgumentOutOfRangeException("from");
            }
            From=from;
            To=to;
            Subset=subset;
            // The predicate is built once here from the stored character. Modify changes only the
            // bounds, so the filter stays the same.
            _SubsetPredicate=GetSubsetPredicate(Subset);
        }

        #endregion

        #region NumberRange Methods

        private static Boolean IsEven(Int32 value)
        {
             return (value%2==0);
        }

        private static Boolean IsOdd(Int32 value)
        {
            return (value%2==1);
        }

        #endregion

        #region IComparable<NumberRange> methods

        /// <summary>
        /// Compares the ordered pairs fo the current number range with another <see cref="NumberRange"/>.
        /// </summary>
        /// <param name="other">
        /// A <see cref="NumberRange"/> to compare with this instance.
        /// </param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the value parameter.
        /// </returns>
        public Int32 CompareTo(NumberRange other)
        {
            // A null other sorts before this instance.
            if (other==null)
            {
                return 1;
            }
            if (ReferenceEquals(this,other))
            {
                return 0;
            }
            // Only the bounds are compared, so E1-9 and O1-9 compare as 0 even though Equals tells
            // them apart.
            var result=From.CompareTo(other.From);
            if (result==0)
            {
                result=To.CompareTo(other.To);
            }
            return result;
        }

        #endregion

        #region IEquatable<Int32> methods

        #region NumberRange Methods
        /// <summary>
        /// Determines whether the current number range contains a specific value.
        /// </summary>
        /// <param name="value">
        /// The number to locate.
        /// </param>
        /// <returns>
        /// <c>true</c> if the number falls within the start and stop ordered  pairs and passes the subset predicate.
        /// </returns>
        public Boolean Contains(Int32 value)
        {
            // From.CompareTo(value) < 1 means From <= value, and the next test means To >= value.
            // For example, E10-20 contains 12 but not 13 or 22.
            return ((From.CompareTo(value)<1)
                &&(To.CompareTo(value)>-1)
                &&(_SubsetPredicate==null||_SubsetPredicate(value)));
        }

        internal static Func<int, bool> GetSubsetPredicate(char subset)
        {
            // The switch matches the upper-cased character, so 'e' and 'o' pick the same filters.
            // Subset itself keeps the character as given.
            switch (char.ToUpper(subset))
            {
                case NULL:
                    return null;
                case 'E':
                    return IsEven;
                case 'O':
                    return IsOdd;
                default:
                    // TryParse catches this exception, so an unknown prefix such as "X1-5" makes
                    // parsing return false instead of throwing.
                    throw new ArgumentOutOfRangeException("subset");
            }
        }
        #endregion
        /// <summary>
        /// Determines whether an integer equals the current <see cref="NumberRange"/>.
        /// </summary>
        /// <param name="other">An <see cref="Int32"/> to compare with the current <see cref="NumberRange"/>.</param>
        /// <returns><c>true</c> if the number is contained within the range.</returns>
        public Boolean Equals(Int32 other)
        {
            // Equality with an integer means membership, not equality of bounds.
            return Contains(other);
        }

        #endregion

        #region IEquatable<NumberRange> methods
        /// <summary>
        /// Determines whether a <see cref="NumberRange"/> equals the current <see cref="NumberRange"/>.
        /// </summary>
        /// <param name="other">A <see cref="NumberRange"/> to compare with the current number range.</param>
        /// <returns><c>true</c> if the number ranges are equal.</returns>
        public Boolean Equals(NumberRange other)
        {
            // Compares the raw Subset characters, so "e1-5" and "E1-5" are not equal here,
            // although they filter the same numbers.
            return ((other!=null)
            &&(From==other.From)
            &&(To==other.To)
            &&(Subset==other.Subset));
        }

        /// <summary>
        /// Internal method used to update the starting and ending values of the
        /// <see cref="NumberRange"/> instance.
        /// </summary>
        /// <param name="from">The new starting value.</param>
        /// <param name="to">The new ending value.</param>
        internal void Modify(Int32 from, Int32 to)
        {
            // The bounds are not reordered here, unlike in the constructor.
            From=from;
            To=to;
        }

        #endregion

        #region Object overrides
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// 
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override Boolean Equals(object obj)
        {
            var other=obj as NumberRange;
            if (other!=null)
            {
                return (this==other);
            }
            if (obj is Int32)
            {
                return this==((Int32)obj);
            }
            return false;
        }
        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override Int32 GetHashCode()
        {
            return ((Subset.GetHashCode()*397)^(From.GetHashCode()*397)^(To.GetHashCode()));
        }
        /// <summary>
        /// Converts the range to normalized string representation. 
        /// </summary>
        /// <returns>
        /// A string representing the initial ordered pair then subset then last ordered pair of the range.
        /// If the ordered pairs are the same a single object is returned.
        /// </returns>
        public override string ToString()
        {
            // A range with distinct bounds prints its subset prefix, so 'E' with 10..20 gives
            // "E10-20". When From == To, only the number is written and the subset is left out.
            if (From!=To)
            {
                return string.Format(CultureInfo.InvariantCulture,"{0}{1}-{2}",(Subset!=NULL?Subset.ToString():string.Empty),From,To);
            }
            return string.Format(CultureInfo.InvariantCulture,"{0}",From);
        }
        #endregion

        #region Operators
        #region methods
        /// <summary>
        /// Indicates whether two <see cref="NumberRange"/> objects are equal.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns><c>true</c> if they are equal; otherwise, <c>false</c>.</returns>
        public static Boolean operator ==(NumberRange left, NumberRange right)
        {
            if (ReferenceEquals(left,right))
            {
                return true;
            }
            // Object.Equals is used instead of == so that the check does not call this operator
            // again.
            if (Object.Equals(left,null))
            {
                return false;
            }
            if (Object.Equals(right,null))
            {
                return false;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether a <see cref="NumberRange"/> contains the number.
        /// </summary>
        /// <param name="left">An integer.</param>
        /// <param name="right">A number range.</param>
        /// <returns><c>true</c> if the range contains the value; otherwise, <c>false</c>.</returns>
        public static Boolean operator ==(Int32 left, NumberRange right)
        {
            // A null range contains nothing, so this is false and the matching != is true.
            return (right!=null)&&right.Contains(left);
        }

        /// <summary>
        /// Indicates whether a <see cref="NumberRange"/> contains the number.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">An integer.</param>
        /// <returns><c>true</c> if the range contains the value; otherwise, <c>false</c>.</returns>
        public static Boolean operator ==(NumberRange left, Int32 right)
        {
            return (left!=null)&&left.Contains(right);
        }

        /// <summary>
        /// Indicates whether the first number range is greater than the second.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns><c>true</c> if the first range is greater than the second; otherwise, <c>false</c>.</returns>
        public static Boolean operator >(NumberRange left,NumberRange right)
        {
            return Compare(left,right)>0;
        }

        /// <summary>
        /// Indicates whether the first number range is greater or equal to the second.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns>
        /// <c>true</c> if the first range is greater or equal to the second; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean operator >=(NumberRange left,NumberRange right)
        {
            return Compare(left,right)>=0;
        }

        /// <summary>
        /// Indicates whether two <see cref="NumberRange"/> objects are not equal.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns><c>true</c> if they are not equal; otherwise, <c>false</c>.</returns>
        public static Boolean operator !=(NumberRange left, NumberRange right)
        {
            return !(left==right);
        }

        /// <summary>
        /// Indicates whether a <see cref="NumberRange"/> contains the number.
        /// </summary>
        /// <param name="left">An integer.</param>
        /// <param name="right">A number range.</param>
        /// <returns><c>true</c> if the range does not contain the value; otherwise, <c>false</c>.</returns>
        public static Boolean operator !=(Int32 left, NumberRange right)
        {
            return !(left==right);
        }

        /// <summary>
        /// Indicates whether a <see cref="NumberRange"/> contains the number.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">An integer.</param>
        /// <returns><c>true</c> if the range does not contain the value; otherwise, <c>false</c>.</returns>
        public static Boolean operator !=(NumberRange left,Int32 right)
        {
            return !(left==right);
        }

        /// <summary>
        /// Indicates whether the first number range is less than the second.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns><c>true</c> if the first range is less than the second; otherwise, <c>false</c>.</returns>
        public static Boolean operator <(NumberRange left,NumberRange right)
        {
            return Compare(left,right)<0;
        }

        /// <summary>
        /// Indicates whether the first number range is less or equal to the second.
        /// </summary>
        /// <param name="left">A number range on the left of the expression.</param>
        /// <param name="right">A number range on the right of the expression.</param>
        /// <returns>
        /// <c>true</c> if the first range is less or equal to the second; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean operator <=(NumberRange left,NumberRange right)
        {
            return Compare(left,right)<=0;
        }

        #endregion

        /// <summary>
        /// Compares two range instances and returns an integer that indicates their relationship to each other.
        /// </summary>
        /// <param name="left">The first range object.</param>
        /// <param name="right">The second range object.</param>
        /// <returns>
        /// A signed integer value that represents the relationship between the left and right arguments.
        /// </returns>
        public static Int32 Compare(NumberRange left,NumberRange right)
        {
            // In Compare, null ranges sort after any non-null range, and two nulls compare as 0.
            if (Object.Equals(left,null))
            {
                return Object.Equals(right,null)?0:1;
            }
            if (Object.Equals(right,null))
            {
                return -1;
            }
            // As in CompareTo, the order is by From, then by To, and Subset plays no part.
            var result=left.From.CompareTo(right.From);
            if (result==0)
            {
                result=left.To.CompareTo(right.To);
            }
            return result;
        }

        #region Parsing methods
        /// <summary>
        /// Converts a string of pattern [EO]num1-num2 to its two (2) ordered number pairs representation or one (1) number representation and
        /// a <see cref="Char"/> object subset filter used to sort through the numbers.
        /// </summary>
        /// <param name="value">A string containing one integer or two integers divided by a hyphen.</param>
        /// <returns>
        /// A new <see cref="NumberRange"/> object converted from the string.
        /// </returns>
        /// <exception cref="System.FormatException">
        /// The <paramref name="value"/> parameter was not in a valid format.
        /// </exception>
        public static NumberRange Parse(string value)
        {
            NumberRange result;
            // Parse and TryParse accept the same input. Parse only turns a false result into a
            // FormatException that quotes the input.
            if (!TryParse(value,out result))
            {
                throw new FormatException(String.Format(CultureInfo.InvariantCulture,"Invalid number range '{0}'",value));
            }
            return result;
        }
        private static bool TryParse(string text,out Int32 result)
        {
            // Plain integers are left to the shared parser. Any prefix letter is removed in
            // TryParseFrom before this is called.
            return digiTICKET.Utilities.Parsing.Parse.TryParse(text,out result);
        }

        private static Boolean TryParseFrom(String value,out Int32 result,out Char subset)
        {
            var success=false;
            result=0;
            subset=NULL;
            if (!String.IsNullOrEmpty(value))
            {
                // A leading digit means there is no subset prefix. Otherwise the first character
                // is taken as the subset, so "E10" gives 'E' and 10. A lone non-digit character
                // fails.
                if (Char.IsDigit(value[0]))
                {
                    success=TryParse(value,out result);
                }
                else if (value.Length>1)
                {
                    subset=value[0];
                    success=TryParse(value.Substring(1),out result);
                }
            }
            return success;
        }

        /// <summary>
        /// Converts a string of pattern [eo]num1-num2 to a two (2) ordered number pairs representation or a single number representation with a
        /// <see cref="Char"/> object subset filter used to sort through the numbers.
        /// </summary>
        /// <param name="value">A string containing an integer or a list of integers.</param>
        /// <param name="result">A <see cref="NumberRange"/> with numbers from the string.</param>
        /// <returns><c>true</c> if conversion was successful; otherwise, <c>false</c>.</returns>
        public static Boolean TryParse(String value,out NumberRange result)
        {
            result=null;
            if (!String.IsNullOrEmpty(value))
            {
                // Splitting on '-' turns a minus sign into a separator. "-5" gives an empty first
                // part and fails, and "1-2-3" gives three parts and falls through with a null
                // result.
                var fromto=value.Split(new Char[] { '-' });
                try
                {
                    switch (fromto.Length)
                    {
                        case 1:
                            int single;
                            // A single part gets no subset filter and becomes a range from the
                            // value to itself.
                            result=TryParse(fromto[0],out single)?new NumberRange(single,single,NULL):null;
                            break;
                        case 2:
                            Int32 from;
                            Char subset;
                            Int32 to;
                            // Only the first part may carry the subset prefix. Reversed bounds
                            // such as "9-3" are swapped by the constructor into 3..9.
                            result=TryParseFrom(fromto[0],out from,out subset)&&TryParse(fromto[1],out to)?new NumberRange(from,to,subset):null;
                            break;
                    }
                }
                catch
                {
                    // Any exception from the constructor or the subset lookup is turned into a
                    // false result.
                    result=null;
                }
            }
            return result!=null;
        }
        #endregion
        #endregion
    }
}
