/*
 * Header, escape number and byte count; EscData marshals one byte, standing in for cbEscData bytes
 * of data.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMREXTESCAPE
	{
		public EMR emr;
		public int iEscape;
		public int cbEscData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] EscData;
	}
}
