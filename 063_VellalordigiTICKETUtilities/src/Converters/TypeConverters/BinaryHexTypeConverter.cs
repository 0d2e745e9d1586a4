/*
 * Converts between byte arrays and hexadecimal text in both directions. Text input may carry a
 * lowercase "0x" prefix and must hold an even number of hex digits, in upper or lower case. The
 * Parse and TryParse overloads share this rule: Parse throws where TryParse returns false. Output
 * comes from the Byte[]-to-Char[] TryParse as two lowercase digits per byte with no prefix, and
 * the string overloads wrap that routine, so text produced here parses back to the same bytes. The
 * two converter overrides forward to the static TryParse overloads.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public class BinaryHexTypeConverter : CustomTypeConverter<Byte[]>
    {
        /// <summary>
        /// Byte array to text. An empty array gives an empty string and true; null gives false with
        /// a null result.
        /// </summary>
        public override Boolean TryConvertFrom( ITypeDescriptorContext context,
                                                CultureInfo culture,
                                                Byte[] value,
                                                out String result )
        {
            return BinaryHexTypeConverter.TryParse( value, out result );
        }

        /// <summary>
        /// Text to bytes. Null fails, empty text gives an empty array, and the "0x" prefix is
        /// optional.
        /// </summary>
        public override Boolean TryConvertTo( ITypeDescriptorContext context,
                                              CultureInfo culture,
                                              String value,
                                              out Byte[] result )
        {
            return BinaryHexTypeConverter.TryParse( value, out result );
        }

        /// <summary>
        /// The parsing paths here call this only after the digit has passed IsHex, so they never
        /// reach the throw. Example: 'c' gives ('c' - 'a') + 10 = 12.
        /// </summary>
        private static Int32 FromHex( Char value )
        {
            if( value >= '0' && value <= '9' )
            {
                return value - '0';
            }
            else if( value >= 'A' && value <= 'F' )
            {
                return ( value - 'A' ) + 10;
            }
            else if( value >= 'a' && value <= 'f' )
            {
                return ( value - 'a' ) + 10;
            }
            else throw new ArgumentException( "value" );
        }

        /// <summary>
        /// Checks every character. An empty array yields true, and a null array makes the Linq All
        /// call throw ArgumentNullException.
        /// </summary>
        public static Boolean IsHex( Char[] value )
        {
            return value.All( c => IsHex( c ) );
        }

        /// <summary>
        /// Unlike the array-only overload, this one rejects a zero-length range instead of
        /// reporting it as hex. The scan stops at the first character that is not a hex digit.
        /// </summary>
        public static Boolean IsHex( Char[] value, Int32 offset, Int32 length )
        {
            if( value == null )
            {
                throw new ArgumentNullException( "value" );
            }

            var capacity = value.Length;

            if( offset >= capacity )
            {
                throw new ArgumentOutOfRangeException( "offset" );
            }

            if( length > capacity )
            {
                throw new ArgumentOutOfRangeException( "length" );
            }

            if( length < 1 )
            {
                throw new ArgumentOutOfRangeException( "length" );
            }

            if( offset + length > capacity )
            {
                throw new ArgumentOutOfRangeException( "offset" );
            }

            var isHex = true;
            for( var idx = offset; idx < ( offset + length ); idx++ )
            {
                if( !BinaryHexTypeConverter.IsHex( value[ idx ] ) )
                {
                    isHex = false;
                    break;
                }
            }

            return isHex;
        }

        public static Boolean IsHex( Char value )
        {
            return  ( value >= '0' && value <= '9' ) ||
                    ( value >= 'A' && value <= 'F' ) ||
                    ( value >= 'a' && value <= 'f' );
        }

        public static Byte[] Parse( Char[] value )
        {
            if( value == null || value.Length == 0 )
            {
                throw new ArgumentException( "Argument is empty", "value" );
            }

            if( value.Length < 2 )
            {
                throw new ArgumentException( "Invalid length: " + value.Length, "value" );
            }

            // Only a lowercase "0x" counts as a prefix. With "0X", offset stays at 0 and the hex
            // check then fails on 'X'.
            var offset = value[ 0 ] == '0' && value[ 1 ] == 'x' ? 2 : 0;
            var count = value.Length - offset;

            // Two digits make one byte, so an odd count or a bare "0x" is rejected. For example,
            // "0xABC" has count 3 and throws.
            if( count < 2 || count % 2 != 0 )
            {
                throw new ArgumentException( "Invalid length: " + value.Length, "value" );
            }

            if( !BinaryHexTypeConverter.IsHex( value, offset, count ) )
            {
                throw new ArgumentException( "Invalid hex value: " + new string( value ), "value" );
            }

            var result = new Byte[ count / 2 ];

            for( int i = 0; i < count; i += 2 )
            {
                // The high digit is shifted into the upper nibble and the low digit is ORed in:
                // "1F" gives (1 << 4) | 15 = 31.
                result[ i / 2 ] = (Byte)( ( BinaryHexTypeConverter.FromHex( value[ i + offset ] ) << 4 ) |
                                           BinaryHexTypeConverter.FromHex( value[ i + offset + 1 ] ) );
            }

            return result;
        }

        public static Byte[] Parse( String value )
        {
            Byte[] result;
            if( !TryParse( value, out result ) )
            {
                throw new FormatException( String.Format( CultureInfo.InvariantCulture,
                    "Unable to parse '{0}' into a byte array", value ) );
            }

            return result;
        }

        /// <summary>
        /// Despite the name, this converts bytes to hex text. An empty array yields String.Empty,
        /// and a null array makes TryParse fail, so FormatException is thrown.
        /// </summary>
        public static String Parse( Byte[] value )
        {
            String result;
            if( !TryParse( value, out result ) )
            {
                throw new FormatException( String.Format( CultureInfo.InvariantCulture,
                    "Unable to parse '{0}' into a {1}", value, typeof( String ).Name ) );
            }

            return result;
        }

        /// <summary>
        /// Same rules as Parse(Char[]), except that an empty array succeeds with an empty byte
        /// array. Every bad input, including a single character, returns false with a null result.
        /// </summary>
        public static Boolean TryParse( Char[] value, out Byte[] result )
        {
            result = null;
            if( value != null )
            {
                if( value.Length == 0 )
                {
                    result = new Byte[ 0 ];
                }
                else if( value.Length >= 2 )
                {
                    var offset = value[ 0 ] == '0' && value[ 1 ] == 'x' ? 2 : 0;
                    var count = value.Length - offset;

                    if( count >= 2 && count % 2 == 0 && BinaryHexTypeConverter.IsHex( value, offset, count ) )
                    {
                        result = new Byte[ count / 2 ];

                        for( int i = 0; i < count; i += 2 )
                        {
                            result[ i / 2 ] = (Byte)( ( BinaryHexTypeConverter.FromHex( value[ i + offset ] ) << 4 ) |
                                                   BinaryHexTypeConverter.FromHex( value[ i + offset + 1 ] ) );
                        }
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Parses only the count characters that start at offset, with the same prefix and digit
        /// rules as the whole-array overload.
        /// </summary>
        public static Boolean TryParse( Char[] value, Int32 offset, Int32 count, out Byte[] result )
        {
            result = null;

            if( value != null )
            {
                if( offset > -1 )
                {
                    if( count > -1 )
                    {
                        // One character can never form a byte, so count 1 fails at once. Requiring
                        // count of at least 2 within the array also guarantees that value[offset +
                        // 1] exists when the prefix is tested.
                        if( count != 1 )
                        {
                            if( offset + count <= value.Length )
                            {
                                // An empty range succeeds with an empty array: result is set here,
                                // the count check below is false for 0, and the array is returned
                                // untouched. A range that holds only "0x" drops to count 0 and
                                // fails, because result is still null.
                                if( count == 0 )
                                {
                                    result = new Byte[ 0 ];
                                }
                                else if( value[ offset ] == '0' && value[ offset + 1 ] == 'x' )
                                {
                                    offset += 2;
                                    count -= 2;
                                }

                                if( count >= 2 && count % 2 == 0 )
                                {
                                    result = new Byte[ count / 2 ];

                                    for( Int32 i = 0; i < count; i += 2 )
                                    {
                                        // Digits are validated pair by pair while decoding, so the
                                        // first bad pair discards the partly filled array.
                                        if( !BinaryHexTypeConverter.IsHex( value[ i + offset ] ) || !BinaryHexTypeConverter.IsHex( value[ i + offset + 1 ] ) )
                                        {
                                            result = null; //revert.
                                            break;
                                        }
                                        else
                                        {
                                            result[ i / 2 ] = (Byte)( ( BinaryHexTypeConverter.FromHex( value[ i + offset ] ) << 4 ) |
                                                                 BinaryHexTypeConverter.FromHex( value[ i + offset + 1 ] ) );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return result != null;
        }

        public static Boolean TryParse( Byte[] value, out Char[] result )
        {
            result = null;
            if( value != null )
            {
                try
                {
                    Int32 index = 0;
                    result = new Char[ value.Length * 2 ];

                    foreach( var b in value )
                    {
                        // Each nibble from 0 to 15 maps to an ASCII character. Values 0 to 9 add
                        // 48 to reach '0' to '9', and values 10 to 15 add 87 to reach 'a' to 'f'.
                        // Byte 0xAB gives high 10 -> 'a' and low 11 -> 'b', so the output is "ab".
                        var high = (Byte)( b >> 4 );
                        var highChar = (Char)( high > 9 ? ( high + 55 + 32 ) : ( high + 48 ) );
                        result[ index++ ] = highChar;

                        var low = (Byte)( b & 0x0F );
                        var lowChar = (Char)( low > 9 ? ( low + 55 + 32 ) : ( low + 48 ) );
                        result[ index++ ] = lowChar;
                    }
                }
                catch( Exception error )
                {
                    ExceptionHandler.Handle( error, ErrorImportance.Ignore );
                    result = null;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Null fails, an empty array gives String.Empty, and any other array gives its Char[]
        /// encoding as a string.
        /// </summary>
        public static Boolean TryParse( Byte[] value, out String result )
        {
            if( value == null )
            {
                result = null;
            }
            else if( value.Length == 0 )
            {
                result = String.Empty;
            }
            else
            {
                result = null;

                Char[] chars;
                if( BinaryHexTypeConverter.TryParse( value, out chars ) )
                {
                    result = new String( chars );
                }
            }

            return result != null;
        }

        /// <summary>
        /// Converts a hex string in the form of '0xHEX' or 'HEX' to a byte array.
        /// </summary>
        public static Boolean TryParse( String value, out Byte[] result )
        {
            // Null input and invalid text both leave result null, so the return value alone tells
            // whether parsing succeeded.
            if( value == null )
            {
                result = null;
            }
            else if( value.Length == 0 )
            {
                result = new Byte[ 0 ];
            }
            else if( !BinaryHexTypeConverter.TryParse( value.ToCharArray(), out result ) )
            {
                result = null;
            }

            return result != null;
        }
    }
}
