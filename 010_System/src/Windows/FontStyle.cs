using System.Diagnostics;

namespace System.Windows
{
    /// <summary>
    /// Represents the style in which text is displayed. A font can also have the style values
    /// of Italic or Oblique.
    /// </summary>
    public struct FontStyle : IFormattable
    {
        string IFormattable.ToString(string format, IFormatProvider provider)
        {
            return ConvertToString(format, provider);
        }

        /// <summary>
        /// Compares this instance with the specified font style.
        /// </summary>
        /// <returns>
        /// true if the font styles are equal; otherwise, false.
        /// </returns>
        /// <param name="obj">The font style to compare.</param>
        public bool Equals(FontStyle obj)
        {
            return this == obj;
        }

        /// <summary>
        /// Compares this instance with the specified object.
        /// </summary>
        /// <returns>
        /// true if <paramref name="obj" /> is a System.Windows.FontStyle equivalent to
        /// this instance; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare.</param>
        public override bool Equals(object obj)
        {
            if (!(obj is FontStyle))
                return false;
            return this == (FontStyle)obj;
        }

        /// <summary>
        /// Gets the hash code for this instance.
        /// </summary>
        /// <returns>
        /// An integer which contains the hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The style value itself serves as the hash, so equal styles always hash alike.
            return _Style;
        }

        /// <summary>
        /// Returns the font style as a string.
        /// </summary>
        /// <returns>
        /// The font style as a string.
        /// </returns>
        public override string ToString()
        {
            return ConvertToString(null, null);
        }

        internal int GetStyleForInternalConstruction()
        {
            // Valid style values run from 0 to 2 only.
            Debug.Assert(_Style >= 0 && _Style <= 2);
            return _Style;
        }

        private string ConvertToString(string format, IFormatProvider provider)
        {
            // 0 maps to Normal, 1 to Oblique and 2 to Italic. The format and provider arguments
            // are ignored.
            if (_Style == 0)
            {
                return "Normal";
            }
            else if (_Style == 1)
            {
                return "Oblique";
            }
            else
            {
                Debug.Assert(_Style == 2);
                return "Italic";
            }
        }

        /// <summary>
        /// Only assemblies with internal access can create a style, and they must keep the value
        /// between 0 and 2.
        /// </summary>
        internal FontStyle(int style)
        {
            Debug.Assert(style >= 0 && style <= 2);
            _Style = style;
        }

        /// <summary>
        /// Two styles are equal exactly when their numeric values match.
        /// </summary>
        public static bool operator ==(FontStyle left, FontStyle right)
        {
            return left._Style == right._Style;
        }

        public static bool operator !=(FontStyle left, FontStyle right)
        {
            return !(left == right);
        }

        private int _Style;
    }
}
