using System;
using System.ComponentModel;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Immutable per-side border colours. The public constructors reject Color.Empty on any side,
    /// so only Empty and default values carry empty sides.
    /// </summary>
    [TypeConverter(typeof (BorderColorsConverter))]
    public struct BorderColors : IEquatable<BorderColors>
    {
        private readonly Color _Top;
        private readonly Color _Left;
        private readonly Color _Right;
        private readonly Color _Bottom;

        public bool IsEmpty
        {
            // Testing the left side alone is enough, because of the constructor rule.
            get { return _Left.IsEmpty; }
        }

        public BorderColors(Color all)
            : this(all, all, all, all, true)
        {
        }

        /// <summary>
        /// Argument order is (leftRight, topBottom), not (top, left).
        /// </summary>
        public BorderColors(Color leftRight, Color topBottom)
            : this(leftRight, topBottom, leftRight, topBottom, true)
        {
        }

        public BorderColors(Color left, Color top, Color right, Color bottom)
            : this(left, top, right, bottom, true)
        {
        }

        /// <summary>
        /// checkEmpty is false only for building Empty.
        /// </summary>
        private BorderColors(Color left, Color top, Color right, Color bottom, bool checkEmpty)
        {
            if (checkEmpty)
            {
                if (left.IsEmpty)
                {
                    throw new ArgumentOutOfRangeException("left");
                }
                if (top.IsEmpty)
                {
                    throw new ArgumentOutOfRangeException("top");
                }
                if (right.IsEmpty)
                {
                    throw new ArgumentOutOfRangeException("right");
                }
                if (bottom.IsEmpty)
                {
                    throw new ArgumentOutOfRangeException("bottom");
                }
            }
            _Top = top;
            _Left = left;
            _Right = right;
            _Bottom = bottom;
        }

        public Color All
        {
            // A single colour exists only when all four sides match. Mixed sides give Color.Empty,
            // as does the explicit conversion to Color.
            get { return IsAllEqual ? _Top : Color.Empty; }
        }

        internal bool IsAllEqual
        {
            // This uses the same comparer as Equals and GetHashCode, so equality, hashing and this
            // test agree.
            get { return MetroComparerProvider<Color>.Default.Equals(_Left, _Top) && MetroComparerProvider<Color>.Default.Equals(_Left, _Right) && MetroComparerProvider<Color>.Default.Equals(_Left, _Bottom); }
        }

        public Color Bottom
        {
            get { return _Bottom; }
        }

        public Color Left
        {
            get { return _Left; }
        }

        public Color Right
        {
            get { return _Right; }
        }

        public Color Top
        {
            get { return _Top; }
        }

        public static readonly BorderColors Empty = new BorderColors(Color.Empty, Color.Empty, Color.Empty, Color.Empty, false);

        /// <summary>
        /// Serves as the default hash function. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                return MetroComparerProvider<Color>.Default.GetHashCode(_Left) ^
                       MetroComparerProvider<Color>.Default.GetHashCode(_Top) * 397 ^
                       MetroComparerProvider<Color>.Default.GetHashCode(_Right) * 397 ^
                       MetroComparerProvider<Color>.Default.GetHashCode(_Bottom) * 397;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </returns>
        public override string ToString()
        {
            var converter = HexColorTypeConverter.Default;
            // The doubled braces print literal braces. Colours are written through the hex
            // converter in invariant form.
            return string.Format("{{Left={0},Top={1},Right={2},Bottom={3}}}", converter.ConvertToInvariantString(_Left), converter.ConvertToInvariantString(_Top), converter.ConvertToInvariantString(_Right), converter.ConvertToInvariantString(_Bottom));
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(BorderColors other)
        {
            return MetroComparerProvider<Color>.Default.Equals(_Left, other._Left) &&
                   MetroComparerProvider<Color>.Default.Equals(_Top, other._Top) &&
                   MetroComparerProvider<Color>.Default.Equals(_Right, other._Right) &&
                   MetroComparerProvider<Color>.Default.Equals(_Bottom, other._Bottom);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is BorderColors && Equals((BorderColors) obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(BorderColors value1, BorderColors value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(BorderColors value1, BorderColors value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="BorderColors"/> to <see cref="Color"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static explicit operator Color(BorderColors value)
        {
            return value.All;
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="Color"/> to <see cref="BorderColors"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the conversion.</returns>
        public static explicit operator BorderColors(Color value)
        {
            // Converting Color.Empty throws ArgumentOutOfRangeException, since every side is
            // checked.
            return new BorderColors(value);
        }
    }
}
