/*
 * Like EMREXTESCAPE, with an extra cbDriver count between the escape number and the escape data
 * size.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRNAMEDESCAPE
	{
		public EMR emr;
		public int iEscape;
		public int cbDriver;
		public int cbEscData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] EscData;
	}
}
