using System;

namespace System.Windows
{
    /// <summary>
    /// Value type holding one of three styles, 0 to 2. A default(FontStyle) has _Style 0, so it
    /// reads as "Normal".
    /// </summary>
    public struct FontStyle : IFormattable
    {
        private int _Style;

        /// <summary>
        /// Internal API used for creating one of the three FontStyles.
        /// </summary>
        internal FontStyle( int style )
        {
            // Debug.Assert is only checked in debug builds, so a release build stores any int
            // unchecked.
            System.Diagnostics.Debug.Assert( style >= 0 && style <= 2 );
            _Style = style;
        }

        //
        //  This property implements the IFormattable interface.  It calls ConvertToString.
        //
        string IFormattable.ToString( string format, IFormatProvider provider )
        {
            return ConvertToString( format, provider );
        }

        /// <summary>
        /// Equals - returns whether or not the specified object is equal to this FontStyle.
        /// </summary>
        /// <param name="obj"> The object to test for equality. </param>
        /// <returns> Whether or not the objects are equal. </returns>
        public bool Equals(FontStyle obj)
        {
            return this == obj;
        }

        //
        //  This property overrides Object.Equals
        //
        override public bool Equals(object obj)
        {
            // Null or any other boxed type returns false before the unboxing cast can throw.
            if (!(obj is FontStyle)) {
                return false;
            }
            return (this == (FontStyle)obj);
        }

        //
        //  This property overrides Object.GetHashCode
        //
        override public int GetHashCode()
        {
            // The hash is the style value itself, which matches == comparing only _Style.
            return _Style;
        }

        //
        //  This property overrides Object.ToString
        //
        override public string ToString()
        {
            return ConvertToString( null, null );
        }

        //
        //  This method gets the style value for internal construction.
        //
        internal int GetStyleForInternalConstruction()
        {
            System.Diagnostics.Debug.Assert( _Style >= 0 && _Style <= 2 );
            return _Style;
        }
        
        //
        //  This method is called by both ToString() and IFormattable.ToString(,).
        //
        private string ConvertToString( string format, IFormatProvider provider )
        {
            // Format and provider are ignored; the result is always one of the fixed English
            // names.
            if( _Style == 0 )
              return "Normal";
            
            if( _Style == 1 )
              return "Oblique";
              
            System.Diagnostics.Debug.Assert( _Style == 2 );

            return "Italic";
        }

        /// <summary>
        /// Compares two FontStyle instances for exact equality.
        /// </summary>
        /// <param name="left"> One instance. </param>
        /// <param name="right"> The other instance. </param>
        /// <returns> true if the instances are exactly equal, false otherwise. </returns>
        public static bool operator ==(FontStyle left, FontStyle right)
        {
            return left._Style == right._Style;
        }

        /// <summary>
        /// Compares two FontStyle instances for exact inequality.
        /// </summary>
        /// <param name="left"> One instance. </param>
        /// <param name="right"> The other instance. </param>
        /// <returns> true if the instances are not exactly equal, false otherwise. </returns>
        public static bool operator !=(FontStyle left, FontStyle right)
        {
            return !(left == right);
        }
    }
}
