/*
 * Formats unsigned 16-bit values by casting to and from Int16 and passing every read and write to
 * one shared Int16Formatter, so both types use the same byte layout.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    internal class UInt16Formatter : BinaryTypeFormatterBase<UInt16>
    {
        private static Int16Formatter _Int16Formatter = new Int16Formatter();


        public override UInt16 Read(Stream stream)
        {
            // In C#'s default unchecked context the casts keep the bit pattern: 65535 is written
            // as Int16 -1 and reads back as 65535.
            return (UInt16)_Int16Formatter.Read(stream);
        }

        public override UInt16 Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            return (UInt16)_Int16Formatter.Read(buffer, offset, count, out bytesRead);
        }

        public override byte[] ToBytes(UInt16 value)
        {
            return _Int16Formatter.ToBytes((Int16)value);
        }

        public override int Write(UInt16 value, byte[] buffer, int offset, int count)
        {
            return _Int16Formatter.Write((Int16)value, buffer, offset, count);
        }

        public override int Write(UInt16 value, Stream stream)
        {
            return _Int16Formatter.Write((Int16)value, stream);
        }
    }
}
