using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRCREATECOLORSPACEW
	{
		public EMR emr;
		public int ihCS;					// Color Space handle index
		public LOGCOLORSPACE lcs;				// LogColorSpace
		public int dwFlags;
		public int cbData;					// Number of bytes for data

		/// <summary>
		/// SizeConst 1 reserves only the first byte; cbData gives the real length.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] Data;				// Data read
	}
}
