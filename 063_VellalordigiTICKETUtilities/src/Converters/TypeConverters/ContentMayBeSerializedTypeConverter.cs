/*
 * Turns text or XML into objects. A string that starts with '<' and ends with '>' is deserialized
 * as XML, and any other string goes to a text conversion that a subclass defines. The first
 * generic class reads from an XmlReader: element nodes are deserialized directly, text nodes are
 * read as a string and sent through the same angle-bracket test, and other node kinds fail. Its
 * direction that produces an XmlReader always fails. The non-generic class keeps plain text as the
 * string itself and is shared through Default. The single-parameter class works on strings and
 * serializes values back to text.
 */
using System;
using System.IO;
using System.Text;

using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public abstract class ContentMayBeSerializedTypeConverter< TTo, TXmlConvertable >
                            :
                            CustomTypeConverter<TTo, System.Xml.XmlReader>
        where TXmlConvertable : TTo, IXmlConvertible
    {
        protected abstract Boolean TryConvertText(
            String value,
            out TTo result );

        private Boolean TryConvert( String value, out TTo result )
        {
            Boolean success;

            // Only the first and last characters are tested. Null and empty strings go to
            // TryConvertText, "<a>text" also goes to TryConvertText, and "<>" is parsed as XML.
            if( !String.IsNullOrEmpty( value ) && value[0] == '<' && value[ value.Length - 1 ] == '>' )
            {
                using( var stream = new MemoryStream( digiTICKETEncoding.Default.GetBytes( value ) ) )
                using( var reader = System.Xml.XmlReader.Create( stream ) )
                {
                    // This moves the reader onto the first content node so that TryConvertSerialized
                    // starts at the root element.
                    reader.MoveToContent();

                    success = this.TryConvertSerialized( reader, out result );
                }
            }
            else
            {
                success = this.TryConvertText( value, out result );
            }

            return success;
        }

        protected virtual Boolean TryConvertSerialized( System.Xml.XmlReader reader,
                                        out TTo result )
        {
            // Success is always reported; this method has no path that returns false.
            result = reader.ReadElementContentAs<TXmlConvertable>();
            return true;
        }

        sealed public override Boolean TryConvertTo( System.Xml.XmlReader value,
                                                     out TTo result )
        {
            if( value == null )
            {
                throw new ArgumentNullException( "value" );
            }

            Boolean success;

            switch( value.NodeType )
            {
                case System.Xml.XmlNodeType.Element:
                    success = this.TryConvertSerialized( value, out result );
                    break;

                case System.Xml.XmlNodeType.Text:
                    // Text content is run through TryConvert again. Because ReadContentAsString
                    // decodes entities, a text node holding "&lt;x/&gt;" is read as "<x/>" and
                    // deserialized.
                    success = this.TryConvert( value.ReadContentAsString(), out result );
                    break;

                default:
                    success = false;
                    result = default( TTo );
                    break;
            }

            return success;
        }

        sealed public override Boolean TryConvertFrom( TTo value,
                                                       out System.Xml.XmlReader result )
        {
            // Nothing converts an object back to a reader, so callers always get false and null.
            result = null; //we don't currently do this nonsense conversion.

            return false;
        }
    }

    public class ContentMayBeSerializedTypeConverter
        : ContentMayBeSerializedTypeConverter<Object, IXmlConvertible>
    {
        /// <summary>
        /// A shared instance of a converter that holds no state of its own.
        /// </summary>
        public static readonly ContentMayBeSerializedTypeConverter Default = new ContentMayBeSerializedTypeConverter();

        protected override Boolean TryConvertText(
            String value,
            out Object result )
        {
            // Plain text is kept as it is, including null, so the text path never fails.
            result = value;
            return true;
        }
    }

    public abstract class ContentMayBeSerializedTypeConverter<TTo>
                            :
                            CustomTypeConverter<TTo, String>
            where TTo : IXmlConvertible
    {
        protected abstract Boolean TryConvertText(
            String value,
            out TTo result );

        public override Boolean TryConvertFrom( TTo value,
                                                out String result )
        {
            result = Xml.Serialization.SerializeAsText( value )
                                       .ToString();
            // Success means the serialized text is not null.
            return result != null;
        }

        public override Boolean TryConvertTo( String value,
                                              out TTo result )
        {
            Boolean success;

            // Same angle-bracket test as the XmlReader-based converter. Markup is deserialized and
            // always counted as a success.
            if( !String.IsNullOrEmpty( value ) && value[ 0 ] == '<' && value[ value.Length - 1 ] == '>' )
            {
                result = Serialization.Deserialize<TTo>( new StringBuilder( value ) );
                success = true;
            }
            else
            {
                success = this.TryConvertText( value, out result );
            }

            return success;
        }
    }
}
