/*
 * Turns XML content into objects, either by deserializing an element or, for text, by a per-type
 * text conversion. The two-parameter base reads from an XmlReader: element nodes are deserialized
 * as TXmlConvertable, text nodes are read as a string, and any other node fails. That string is
 * deserialized again if it looks like markup, meaning it starts with '<' and ends with '>'. This
 * base cannot convert back into a reader. The single-parameter base applies the same markup test
 * to plain strings and can also serialize back to text, and the non-generic class keeps non-markup
 * text as the string itself.
 */
using Vellalor.Activity.digiTICKET.Utilities.Xml;
using Vellalor.Activity.Utils.Encoding;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
    public abstract class ContentMayBeSerializedTypeConverter<TTo, TXmlConvertable> : CustomTypeConverter<TTo, XmlReader>
        where TXmlConvertable : TTo, IXmlConvertible
    {
        protected abstract bool TryConvertText(string value, out TTo result);

        private bool TryConvert(string value, out TTo result)
        {
            bool bResult;
            // Markup test: "<a/>" is parsed as XML, while "a<b>", an empty string or null goes to
            // TryConvertText.
            if (!string.IsNullOrEmpty(value) && value[0] == '<' && value[value.Length - 1] == '>')
            {
                using (var memoryStream = new MemoryStream(VellalorEncoding.Default.GetBytes(value)))
                {
                    using (var reader = XmlReader.Create(memoryStream))
                    {
                        // Moves the new reader onto its first content node so the serialized reader
                        // sees the root element.
                        reader.MoveToContent();
                        bResult = TryConvertSerialized(reader, out result);
                    }
                }
            }
            else
            {
                bResult = TryConvertText(value, out result);
            }
            return bResult;
        }

        /// <summary>
        /// There is no conversion back to a reader: this always returns false with a null result.
        /// </summary>
        public sealed override bool TryConvertFrom(TTo value, out XmlReader result)
        {
            result = null;
            return false;
        }

        protected virtual bool TryConvertSerialized(XmlReader reader, out TTo result)
        {
            // Reads the element as TXmlConvertable and widens it to TTo through object; success is
            // reported whenever the read returns.
            result = (TTo)(object)reader.ReadElementContentAs<TXmlConvertable>();
            return true;
        }

        public sealed override bool TryConvertTo(XmlReader value, out TTo result)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            bool bResult;
            switch (value.NodeType)
            {
                case XmlNodeType.Element:
                    bResult = TryConvertSerialized(value, out result);
                    break;
                case XmlNodeType.Text:
                    // The text content is read whole, so a text node holding escaped markup is
                    // deserialized like an element.
                    bResult = TryConvert(value.ReadContentAsString(), out result);
                    break;
                default:
                    bResult = false;
                    result = default;
                    break;
            }

            return bResult;
        }
    }

    public class ContentMayBeSerializedTypeConverter : ContentMayBeSerializedTypeConverter<object, IXmlConvertible>
    {
        public static readonly ContentMayBeSerializedTypeConverter Default = new ContentMayBeSerializedTypeConverter();

        protected override bool TryConvertText(string value, out object result)
        {
            result = value;
            return true;
        }
    }

    public abstract class ContentMayBeSerializedTypeConverter<TTo> : CustomTypeConverter<TTo, string>
        where TTo : IXmlConvertible
    {
        protected abstract bool TryConvertText(string value, out TTo result);

        public override bool TryConvertFrom(TTo value, out string result)
        {
            result = Serialization.SerializeAsText(value).ToString();
            return result != null;
        }

        public override bool TryConvertTo(string value, out TTo result)
        {
            bool bResult;
            if (!string.IsNullOrEmpty(value) && value[0] == '<' && value[value.Length - 1] == '>')
            {
                // Success is reported once Deserialize returns.
                result = Serialization.Deserialize<TTo>(new StringBuilder(value));
                bResult = true;
            }
            else
            {
                bResult = TryConvertText(value, out result);
            }
            return bResult;
        }
    }
}
