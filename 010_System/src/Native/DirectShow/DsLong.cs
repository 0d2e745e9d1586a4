using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// A 64-bit value passed by reference where the native argument is a LONGLONG pointer that may
	/// be null.
	/// </summary>
	[StructLayout(LayoutKind.Sequential), ComVisible(false)]
	public class DsLong
	{
		private long _Value;

		public DsLong(long value)
		{
			_Value = value;
		}

		public static implicit operator DsLong(long value)
		{
			return new DsLong(value);
		}

		public static implicit operator long(DsLong value)
		{
			return value._Value;
		}

		public override string ToString()
		{
			return _Value.ToString();
		}
	}
}
