/*
 * Reads and writes UInt64 values by casting them to Int64 and delegating every call to one shared
 * Int64Formatter. The byte layout is therefore identical to Int64.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	internal class UInt64Formatter : BinaryTypeFormatterBase<UInt64>
	{
		private static Int64Formatter _Int64Formatter = new Int64Formatter();

		public override ulong Read(Stream stream)
		{
			// In the default unchecked context these casts keep the 64-bit pattern, so
			// UInt64.MaxValue is handled as Int64 -1 and read back unchanged.
			return (UInt64)_Int64Formatter.Read(stream);
		}

		public override ulong Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			return (UInt64)_Int64Formatter.Read(buffer, offset, count, out bytesRead);
		}

		public override byte[] ToBytes(ulong value)
		{
			return _Int64Formatter.ToBytes((Int64)value);
		}

		public override int Write(ulong value, byte[] buffer, int offset, int count)
		{
			return _Int64Formatter.Write((Int64)value, buffer, offset, count);
		}

		public override int Write(ulong value, Stream stream)
		{
			return _Int64Formatter.Write((Int64)value, stream);
		}
	}
}
