/*
 * Holds an unsigned integer that is stored as one, two or four bytes. The width picked at
 * construction decides how Write and Read move the value to and from a stream. Any other width
 * throws on either call.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native
{
	internal class UIntObject : TypedObject<uint>
	{
		public UIntObject()
			: base(4)
		{
		}

		public UIntObject(byte value)
			: base(value, 1)
		{
		}

		/// <summary>
		/// A negative short is cast to ushort first, so -1 is kept as 65535 and written as two
		/// bytes.
		/// </summary>
		public UIntObject(short value)
			: base((ushort)value, 2)
		{
		}

		public UIntObject(ushort value)
			: base(value, 2)
		{
		}

		public UIntObject(int value)
			: base((uint)value, 4)
		{
		}

		public UIntObject(uint value)
			: base(value, 4)
		{
		}

		public override void Write(Stream stream)
		{
			switch (Length)
			{
				case 1:
					stream.WriteByte((byte)Value);
					break;
				case 2:
					// Narrowing to ushort keeps only the low 16 bits of Value.
					stream.Write((ushort)Value);
					break;
				case 4:
					stream.Write(Value);
					break;
				default:
					throw new InvalidOperationException("UintObject.MarshalTo");
			}
		}

		public override void Read(Stream stream)
		{
			switch (Length)
			{
				case 1:
					Value = (byte)stream.ReadByte();
					break;
				case 2:
					Value = stream.ReadUInt16();
					break;
				case 4:
					Value = stream.ReadUInt32();
					break;
				default:
					throw new InvalidOperationException("UintObject.MarshalTo");
			}
		}
	}
}
