namespace System.Windows
{
    using System;

    /// <summary>FontStyle Meta Info, which represents normal, oblique, and italic font.</summary>
    public struct FontStyle : IFormattable
    {
        /// <summary>
        /// This constuctor is for internal use only.  In thie constructor we do not
        /// check the value to see if it is valid.  The constructor copies the
        /// "style" into the _Style field.
        /// </summary>
        internal FontStyle(int style)
        {
            // Valid styles are 0 (Normal), 1 (Oblique) and 2 (Italic). The range is checked only
            // in debug builds, and default(FontStyle) is Normal.
            System.Diagnostics.Debug.Assert(0 <= style && style <= 2);
            _Style = style;
        }

        string IFormattable.ToString(string format, IFormatProvider provider)
        {
            return ConvertToString(format, provider);
        }

        public bool Equals(FontStyle obj)
        {
            // Equality and the hash code depend only on the style number.
            return this == obj;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FontStyle)) { return false; }
            else { return this == (FontStyle)obj; }
        }

        public override int GetHashCode()
        {
            return _Style;
        }

        public override String ToString() { return ConvertToString(null, null);}

        internal int GetStyleForInternalConstruction()
        {
            System.Diagnostics.Debug.Assert(0 <= _Style && _Style <= 2);
            return _Style;
        }

        private string ConvertToString(string format, IFormatProvider provider)
        {
            // format and provider are ignored. Outside debug builds, any value other than 0 or 1
            // prints "Italic".
            if (_Style == 0) { return "Normal";}
            else if (_Style == 1) { return "Oblique"; }
            else
            {
                System.Diagnostics.Debug.Assert(_Style == 2);
                return "Italic";
            }
        }

        public static bool operator == (FontStyle left, FontStyle right)
        {
            return left._Style == right._Style;
        }

        public static bool operator != (FontStyle left, FontStyle right)
        {
            return !(left == right);
        }

        #region Data

        private int _Style;

        #endregion

    }
}
