using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// A GUID passed by reference where the native argument is a pointer to a GUID that may be null.
	/// </summary>
	[StructLayout(LayoutKind.Explicit), ComVisible(false)]
	public class DsGuid
	{
		[FieldOffset(0)]
		private Guid _Guid;

		public DsGuid(Guid guid)
		{
			_Guid = guid;
		}

		public static DsGuid FromGuid(Guid guid)
		{
			return new DsGuid(guid);
		}

		public static implicit operator DsGuid(Guid guid)
		{
			return new DsGuid(guid);
		}

		public static implicit operator Guid(DsGuid guid)
		{
			return guid._Guid;
		}

		public override string ToString()
		{
			return _Guid.ToString();
		}
	}
}
