/*
 * Escapes and unescapes delimited text fields, and wraps TypeConverter calls so that they report
 * failure through a return value. Encode and Write escape a value; TryDecode reads one field from
 * a string and TryRead reads one from a TextReader. The two readers follow the same escape rules,
 * which undo Encode, and the defaults are a comma separator and a backslash escape. The conversion
 * helpers call an ISafeTypeConverter<T> when the converter implements one. Otherwise they catch
 * exceptions from the standard TypeConverter calls and pass them to ExceptionHandler as ignorable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    internal static class TypeConverterHelper
    {
        private const Char DEFAULT_ESCAPE_CHAR = '\\';

        private const Char DEFAULT_SEPERATOR = ',';

        /// <summary>
        /// Null or empty values give null, not an empty string.
        /// </summary>
        public static String Encode( String value,
                                    [NotNull] Char[] delimiters,
                                    Char escapeChar )
        {
            if( delimiters == null )
            {
                throw new ArgumentNullException( "delimiters" );
            }

            if( delimiters.Length == 0 )
            {
                throw new ArgumentEmptyException( "delimiters" );
            }

            String result = null;

            if( !String.IsNullOrEmpty( value ) )
            {
                var escapeCharAsStr = escapeChar.ToString();
                // Escape characters are doubled before delimiters are prefixed, because in the
                // other order the inserted escapes would be doubled as well. With ',' as delimiter
                // and '\' as escape, "a,b\c" becomes "a\,b\\c".
                result = value.Replace( escapeCharAsStr, escapeCharAsStr + escapeCharAsStr );

                foreach( var delimiter in delimiters )
                {
                    result = result.Replace( delimiter.ToString(), escapeCharAsStr + delimiter );
                }
            }

            return result;
        }

        public static String Encode( String value, Char delimiter, Char escapeChar )
        {
            var delimiters = new Char[] { delimiter };
            return TypeConverterHelper.Encode( value, delimiters, escapeChar );
        }

        public static Boolean TryConvertFrom<T>(
            ITypeDescriptorContext context,
            CultureInfo culture,
            T value,
            TypeConverter converter,
            out String result )
        {
            var success = false;
            result = null;

            if( converter != null )
            {
                // A converter that implements ISafeTypeConverter<T> is asked directly, which
                // avoids the exception path; its answer is returned as given.
                var safeTypeConverter = converter as ISafeTypeConverter<T>;

                if( safeTypeConverter != null )
                {
                    success = safeTypeConverter.TryConvertFrom( context, culture, value,
                                                                out result );
                }
                else
                {
                    try
                    {
                        // Uses the context and culture. The overload below differs only in calling
                        // ConvertToInvariantString.
                        result = converter.ConvertToString( context, culture, value );
                        success = true;
                    }
                    catch( Exception error )
                    {
                        // Any exception from the converter is reported as ignorable and turned
                        // into false with a null result.
                        ExceptionHandler.Handle( error, ErrorImportance.Ignore );
                        success = false;
                    }
                }
            }

            return success;
        }

        public static Boolean TryConvertFrom<T>( T value, TypeConverter converter, out String result )
        {
            var success = false;
            result = null;

            if( converter != null )
            {
                var safeTypeConverter = converter as ISafeTypeConverter<T>;

                if( safeTypeConverter != null )
                {
                    success = safeTypeConverter.TryConvertFrom( value, out result );
                }
                else
                {
                    try
                    {
                        result = converter.ConvertToInvariantString( value );
                        success = true;
                    }
                    catch( Exception error )
                    {
                        ExceptionHandler.Handle( error, ErrorImportance.Ignore );
                        success = false;
                    }
                }
            }

            return success;
        }

        public static Boolean TryConvertTo<T>(
            ITypeDescriptorContext context,
            CultureInfo culture,
            String value,
            TypeConverter converter,
            out T result )
        {
            var success = false;
            result = default( T );

            if( converter != null )
            {
                var safeTypeConverter = converter as ISafeTypeConverter<T>;

                if( safeTypeConverter != null )
                {
                    success = safeTypeConverter.TryConvertTo( context, culture, value,
                                                              out result );
                }
                else
                {
                    try
                    {
                        // The cast sits inside the try, so a result of the wrong type, or null for
                        // a value-type T, is also caught and reported as false.
                        result = (T) converter.ConvertFromString( context, culture, value );
                        success = true;
                    }
                    catch( Exception error )
                    {
                        ExceptionHandler.Handle( error, ErrorImportance.Ignore );
                        success = false;
                    }
                }
            }

            return success;
        }

        public static Boolean TryConvertTo<T>( String value, TypeConverter converter, out T result )
        {
            var success = false;
            result = default( T );

            if( converter != null )
            {
                var safeTypeConverter = converter as ISafeTypeConverter<T>;

                if( safeTypeConverter != null )
                {
                    success = safeTypeConverter.TryConvertTo( value, out result );
                }
                else
                {
                    try
                    {
                        // Same as above, but parsed with the invariant culture, which suits text
                        // written by the invariant TryConvertFrom.
                        result = (T) converter.ConvertFromInvariantString( value );
                        success = true;
                    }
                    catch( Exception error )
                    {
                        ExceptionHandler.Handle( error, ErrorImportance.Ignore );
                        success = false;
                    }
                }
            }

            return success;
        }

        public static Boolean TryDecode( String value, ref Int32 offset, Int32 length,
                                        Char delimiter, Char escapeChar, out String result )
        {
            var delimiters = new Char[] { delimiter };
            return TypeConverterHelper.TryDecode( value, ref offset, length, delimiters,
                                                    escapeChar, out result );
        }

        public static Boolean TryDecode( String value,
                                        ref Int32 offset,
                                        Int32 length,
                                        Char[] delimiters,
                                        Char escapeChar,
                                        out String result )
        {
            var success = false;
            result = null;

            // Bad arguments return false. The range from offset to offset + length must lie within
            // value, because value itself is not checked.
            if( offset > -1 && length > -1 && delimiters != null && delimiters.Length > 0 )
            {
                // length counts from offset, so a caller walking through fields must reduce it by
                // the characters each call consumed.
                var endIdx = offset + length;

                // An empty range succeeds with a null result. This lets callers tell the end of
                // input (null) from an empty field ("").
                if( offset == endIdx )
                {
                    success = true;
                }
                else if( offset < endIdx )
                {
                    var chars = new List<Char>();
                    var delimiterFound = false;
                    var isEscaped = false;

                    while( !delimiterFound && offset < endIdx )
                    {
                        var addChar = false;
                        // offset moves past every character read, including the closing delimiter,
                        // so the next call starts on the next field. In "a\,b,c" with offset 0 and
                        // length 6, the result is "a,b" and offset ends at 5.
                        var ch = value[offset++];

                        if( Array.IndexOf( delimiters, ch ) > -1 )
                        {
                            if( isEscaped )
                            {
                                addChar = true;
                                isEscaped = false;
                            }
                            else
                            {
                                delimiterFound = true;
                            }
                        }
                        else if( ch == escapeChar )
                        {
                            // Two escapes in a row switch the flag back and keep one literal
                            // escape. An escape before an ordinary character is dropped and the
                            // flag cleared, and a lone escape at the end is dropped.
                            isEscaped = !isEscaped;
                            addChar = !isEscaped;
                        }
                        else
                        {
                            addChar = true;
                            isEscaped = false;
                        }

                        if( addChar )
                        {
                            chars.Add( ch );
                        }
                    }

                    result = new String( chars.ToArray() );
                    success = true;
                }
            }

            return success;
        }

        public static Boolean TryRead( TextReader reader, StringBuilder buffer, Char delimiter,
                                    Char escapeChar, out String result )
        {
            var delimiters = new Char[] { delimiter };
            return TypeConverterHelper.TryRead( reader, buffer, delimiters, escapeChar, out result );
        }

        public static Boolean TryRead( TextReader reader,
                                        StringBuilder buffer,
                                        Char[] delimiters,
                                        Char escapeChar,
                                        out String result )
        {
            var success = false;
            result = null;

            // Nothing is read when Peek returns -1, so false means no field is left. An empty
            // field between two delimiters still succeeds with "".
            if( reader != null && buffer != null && delimiters != null && delimiters.Length > 0 && reader.Peek() > -1 )
            {
                // The caller's buffer is cleared and reused for each field, and the result is a
                // separate string taken with ToString.
                buffer.Length = 0;

                Int32 value;
                var delimiterFound = false;
                var isEscaped = false;

                // Same escape rules as TryDecode; the delimiter is consumed but not kept.
                while( !delimiterFound && ( value = reader.Read() ) > -1 ) // while stream is still flowing
                {
                    var addChar = false;
                    if( Array.IndexOf( delimiters, (Char) value ) > -1 )
                    {
                        if( isEscaped )
                        {
                            addChar = true;
                            isEscaped = false;
                        }
                        else
                        {
                            delimiterFound = true;
                        }
                    }
                    else if( value == escapeChar )
                    {
                        isEscaped = !isEscaped;
                        addChar = !isEscaped;
                    }
                    else
                    {
                        addChar = true;
                        isEscaped = false; //jic prior char was intended to escape delim
                    }

                    if( addChar )
                    {
                        buffer.Append( (Char) value );
                    }
                }

                result = buffer.ToString();
                success = true;
            }

            return success;
        }

        public static Boolean TryRead( TextReader reader, StringBuilder buffer, out String result )
        {
            result = null;
            // A null reader or buffer fails here, before the overload would check them.
            var success = reader != null && buffer != null &&
                              TypeConverterHelper.TryRead( reader, buffer, DEFAULT_SEPERATOR, DEFAULT_ESCAPE_CHAR, out result );
            return success;
        }

        public static void Write( String value, Char delimiter, Char escapeChar,
                                    TextWriter writer )
        {
            if( writer == null )
            {
                throw new ArgumentNullException( "writer" );
            }

            var encodedValue = TypeConverterHelper.Encode( value, delimiter, escapeChar );

            // Null and empty values both write nothing, so a reader cannot tell them apart:
            // TryRead returns "" for both.
            if( encodedValue == null )
            {
                encodedValue = String.Empty;
            }

            writer.Write( encodedValue );
        }

        public static void Write( String value,
                                Char[] delimiters,
                                Char escapeChar,
                                [NotNull] TextWriter writer )
        {
            if( writer == null )
            {
                throw new ArgumentNullException( "writer" );
            }

            // Encode throws on a null or empty delimiter list, so this overload throws too.
            var encodedValue = TypeConverterHelper.Encode( value, delimiters, escapeChar );

            if( encodedValue == null )
            {
                encodedValue = String.Empty;
            }

            writer.Write( encodedValue );
        }

        public static void Write( String value, TextWriter writer )
        {
            // Comma and backslash, matching the TryRead overload that takes no delimiter
            // arguments.
            TypeConverterHelper.Write( value, DEFAULT_SEPERATOR, DEFAULT_ESCAPE_CHAR, writer );
        }
    }
}
