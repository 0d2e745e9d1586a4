using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;
using static Vellalor.digiTICKET.Utilities.Xml.XmlElementNameEncoding;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Converts a <see cref="Exception"/> to/from its serialized form.
    /// </summary>
    /// <remarks>
    /// This can be very useful when you want to analyze the error
    /// on a remote machine, but it comes with a cost.  Re-creating the
    /// exception requires support of the exceptions type on the remote machine,
    /// and there is no support for object specific serialization.
    /// </remarks>
    public class ExceptionTypeConverter : CustomTypeConverter<Exception>
    {
        #region Constants

        /// <summary>
        /// The number of blanks per level of inner exception when WriteException() serializes an exception.
        /// </summary>
        private const Int32 TAB_LENGTH = 2;

        #endregion

        /// <summary>
        /// Encodes the exception as a string.
        /// </summary>
        /// <param name="context">
        /// Provides the <see cref="IServiceProvider"/> to provide additional services.
        /// Can return null, so this parameter is ignored in implementation.
        /// </param>
        /// <param name="culture">
        /// The culture to use when encoding the exception.  Ignored in this implementation.
        /// </param>
        /// <param name="value">
        /// The exception to encode.  Can return <b>null</b>, in which case
        /// this will return <b>false</b> and a <c>null</c> <paramref name="result"/>.
        /// </param>
        /// <param name="result">
        /// Where the encoded <paramref name="value"/> will be stored.  If unable to
        /// encode, this will be <c>null</c>.
        /// </param>
        /// <returns>
        /// <b>True</b> if able to encode exception, <b>false</b> otherwise.
        /// </returns>
        public override Boolean TryConvertFrom( ITypeDescriptorContext context,
                                               CultureInfo culture, Exception value, out String result )
        {
            // A null exception gives false.
            result = null;

            if( value != null )
            {
                result = TypeConvertedException.Serialize( value );
            }

            return result != null;
        }

        /// <summary>
        /// Converts the serialized exception to an instance of an exception.
        /// </summary>
        /// <param name="context">
        /// Provides the <see cref="IServiceProvider"/> to provide additional services.
        /// Can return null, so this parameter is ignored in implementation.
        /// </param>
        /// <param name="culture">
        /// The culture the value is being converted in.  Ignored in this implementation.
        /// </param>
        /// <param name="value">
        /// The value to convert.  Can return <b>null</b> or empty string, in which
        /// case <b>false</b> and a <c>null</c> <paramref name="result"/> will be
        /// returned.
        /// </param>
        /// <param name="result">
        /// Where the converted value will be stored.  Fails to <c>null</c>.
        /// </param>
        /// <returns>
        /// Success is indicated by a return of <b>true</b> and a <c>non-null value</c>
        /// in <paramref name="result"/>.  Failure is indicated by a return value
        /// of <b>false</b> and a <c>null</c> <paramref name="result"/>.
        /// </returns>
        public override Boolean TryConvertTo( ITypeDescriptorContext context,
                                             CultureInfo culture, String value, out Exception result )
        {
            result = null;

            if( !String.IsNullOrEmpty( value ) )
            {
                // A result that parsed only partly is discarded, so success always comes with a
                // non-null exception.
                if( !TypeConvertedException.TryParse( value, out result ) )
                {
                    result = null;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Based on a support interface, gets the exact type name of the proper
        /// error type, or the error's type.
        /// </summary>
        private static String GetTypeName( Exception error )
        {
            // An exception that has already been through this converter keeps the type name it was
            // read with. This stops a round trip from renaming it to this private class.
            var iface = error as ITypeConvertedException;

            // The type name is encoded so that generic or nested names stay on a single "Error:"
            // line. A name read back by this converter is still encoded.
            return iface != null
                            ? iface.ExceptionType
                            : ElementNameEncoding.Encode( error.GetType().FriendlyName() );
        }

        /// <summary>
        /// Represents an exception that will be type converted.
        /// </summary>
        /// <remarks>
        /// This class wraps another exception into an exception that
        /// shares its serialized properties.
        /// </remarks>
        private class TypeConvertedException : Exception, ITypeConvertedException
        {
            /// <summary>
            /// The stack trace to use.
            /// </summary>
            private String _StackTrace = null;

            /// <summary>
            /// Gets the stack trace of the original exception.
            /// </summary>
            public override String StackTrace
            {
                // Returns the stack trace that was parsed, not the one of this object, which was
                // never thrown.
                get { return _StackTrace; }
            }

            /// <summary>
            /// Initializes a new instance of a <see cref="TypeConvertedException"/>.
            /// </summary>
            /// <param name="exceptionType">
            /// The type of the exception.
            /// </param>
            /// <param name="message">
            /// The message on the exception.  Can be <c>null</c> or <c>empty string</c>.
            /// </param>
            /// <param name="stackTrace">
            /// The stack trace of the exception.  Can be <c>null</c> or <c>empty string</c>.
            /// </param>
            /// <param name="innerException">
            /// The inner exception.  Can be <c>null</c>.
            /// </param>
            private TypeConvertedException( String exceptionType, String message,
                                           String stackTrace, Exception innerException )
                : base( message, innerException )
            {
                if( exceptionType == null )
                {
                    throw new ArgumentNullException( "exceptionType" );
                }

                // Parsing only constructs this class after reading an "Error:" line, so the type
                // name is never null. It could still be empty if the line held no name.
                if( exceptionType == String.Empty )
                {
                    throw new ArgumentEmptyException( "exceptionType" );
                }

                _StackTrace = stackTrace;
                this.ExceptionType = exceptionType;
            }

            /// <summary>
            /// Gets or sets the type of the exception.
            /// </summary>
            /// <value>
            /// The type of the exception.
            /// </value>
            public String ExceptionType { get; private set; }

            /// <summary>
            /// Serializes an exception to a text stream.
            /// </summary>
            /// <param name="error">
            /// The exception to serialize.
            /// </param>
            /// <returns>
            /// The serialized exception as a text string.
            /// </returns>
            public static String Serialize( Exception error )
            {
                var serialized = new StringBuilder();

                using( TextWriter tw = new StringWriter( serialized ) )
                {
                    ExceptionTypeConverter.TypeConvertedException.WriteException( tw, error, 0 );
                }

                return serialized.ToString();
            }

            /// <summary>
            /// Attempts to convert <paramref name="value"/> to an <see cref="Exception"/>.
            /// </summary>
            /// <param name="value">
            /// The value to attempt to convert.  Cannot be <c>null</c>.
            /// </param>
            /// <param name="result">
            /// Where the converted value is stored, if possible.
            /// </param>
            /// <returns>
            /// True if able to convert the value, false otherwise.
            /// </returns>
            public static Boolean TryParse( String value, out Exception result )
            {
                // The reader is disposed here once the whole text, including the inner exceptions,
                // has been consumed.
                using( TextReader tr = new StringReader( value ) )
                {
                    return ExceptionTypeConverter.TypeConvertedException.TryParse( tr, out result );
                }
            }

            /// <summary>
            /// Attempts to convert the <paramref name="reader"/>'s input as an <see cref="Exception"/>.
            /// </summary>
            /// <param name="reader">
            /// Where the data is read from.
            /// </param>
            /// <param name="result">
            /// Where the converted value is stored, if possible.  Will be <c>null</c>
            /// if conversion fails.
            /// </param>
            /// <returns>
            /// True if able to convert the value, false otherwise.
            /// </returns>
            private static Boolean TryParse( TextReader reader, out Exception result )
            {
                // Reads lines in the form written by WriteException. Lines are trimmed, so
                // indentation is ignored and nesting is expressed only by "InnerException:" lines.
                String exceptionType = null;
                String message = null;
                String stackTrace = null;
                Exception innerException = null;

                String line;
                while( ( line = reader.ReadLine() ) != null )
                {
                    line = line.Trim();

                    // Each field is kept only in order: Error, then Message, then StackTrace. A
                    // repeated "Error:" line is skipped. A message or stack trace keeps the single
                    // blank that follows the colon.
                    if( exceptionType == null && line.StartsWith( "Error:", StringComparison.Ordinal ) )
                    {
                        exceptionType = line.Substring( "Error:".Length ).TrimStart();
                    }
                    else if( exceptionType != null && line.StartsWith( "Message:", StringComparison.Ordinal ) )
                    {
                        message = line.Substring( "Message:".Length );
                    }
                    else if( message != null && line.StartsWith( "StackTrace:", StringComparison.Ordinal ) )
                    {
                        stackTrace = line.Substring( "StackTrace:".Length );
                    }
                    else if( innerException == null && line.StartsWith( "InnerException:", StringComparison.Ordinal ) )
                    {
                        // The recursive call reads to the end of the reader. Everything after
                        // "InnerException:" therefore belongs to the inner exception, which
                        // matches the linear chain WriteException writes.
                        if( !TryParse( reader, out innerException ) )
                        {
                            innerException = null;
                        }
                    }
                    else if( stackTrace != null )
                    {
                        stackTrace += Environment.NewLine + line;
                    }
                    else if( message != null )
                    {
                        message += Environment.NewLine + line;
                    }
                }

                // Both a type and a message are needed. A missing stack trace is allowed, because
                // it is only written when present.
                if( exceptionType != null &&
                    message != null )
                {
                    result = new TypeConvertedException( exceptionType, message,
                        stackTrace, innerException );
                }
                else
                {
                    result = null;
                }

                return result != null;
            }

            /// <summary>
            /// Writes a exception to the specified <see cref="TextWriter"/>.
            /// </summary>
            /// <param name="writer">
            /// The text writer that will serialize the exception on.
            /// </param>
            /// <param name="error">
            /// The error to serialize.
            /// </param>
            /// <param name="depth">
            /// The depth of the error (use 0 for first Exception).  Used to space out each inner exception by <see cref="ExceptionTypeConverter.TAB_LENGTH"/> blanks.
            /// </param>
            private static void WriteException( TextWriter writer, Exception error, Int32 depth )
            {
                // Inner exceptions are written in a loop rather than by recursion, each two more
                // blanks deep. For example, the third exception in the chain is indented by 4
                // blanks.
                while( error != null )
                {
                    var indent = new String( ' ', depth * TAB_LENGTH );
                    writer.WriteLine( "{0}Error: {1}", indent,
                        ExceptionTypeConverter.GetTypeName( error ) );
                    writer.WriteLine( "{0}Message: {1}", indent, error.Message );

                    if( !String.IsNullOrEmpty( error.StackTrace ) )
                    {
                        writer.WriteLine( "{0}StackTrace: {1}", indent, error.StackTrace );
                    }

                    if( error.InnerException != null )
                    {
                        // This marker is only written when another exception follows, and the
                        // parser recurses on it.
                        writer.WriteLine( indent + "InnerException:" );
                    }

                    error = error.InnerException;
                    depth++;
                }
            }
        }

        /// <summary>
        /// Provides a strongly-typed equivilent of a <see cref="Exception"/> that has
        /// converted its type, and maintains it for serialization of the information.
        /// </summary>
        internal interface ITypeConvertedException
        {
            /// <summary>
            /// Gets the type of the exception.
            /// </summary>
            /// <value>
            /// Gets the type of the exception.  This cannot be <c>null</c> nor
            /// <c>empty</c>.
            /// </value>
            String ExceptionType { get; }
        }
    }
}
