/*
 * Binary formatter for strings that hands all encoding to a char-array formatter. Writes turn the
 * string into a char array with ToCharArray. Reads wrap the array that comes back in a new string.
 * The byte layout therefore depends entirely on the char-array formatter passed to the
 * constructor.
 */
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    internal class StringFormatter : BinaryTypeFormatterBase<string>
    {
        readonly IBinaryTypeFormatter<char[]> _CharArrayFormatter;

        public StringFormatter(IBinaryTypeFormatter<char[]> charArrayFormatter)
        {
            _CharArrayFormatter = charArrayFormatter;
        }

        public override string Read(Stream stream)
        {
            // A null array from the char-array formatter becomes an empty string, since the string
            // constructor treats a null array as empty.
            return new string(_CharArrayFormatter.Read(stream));
        }
        public override string Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            // bytesRead is whatever the char-array formatter reports as consumed.
            return new string(_CharArrayFormatter.Read(buffer, offset, count, out bytesRead));
        }

        public override byte[] ToBytes(string value)
        {
            // Null is rejected here, while both Write overloads pass null through and leave its
            // handling to the char-array formatter.
            if (value == null)
                throw new System.ArgumentNullException("value");

            return _CharArrayFormatter.ToBytes(value.ToCharArray());
        }

        public override int Write(string value, Stream stream)
        {
            return _CharArrayFormatter.Write(value != null ? value.ToCharArray() : null, stream);
        }
        public override int Write(string value, byte[] buffer, int offset, int count)
        {
            return _CharArrayFormatter.Write(value != null ? value.ToCharArray() : null, buffer, offset, count);
        }
    }
}
