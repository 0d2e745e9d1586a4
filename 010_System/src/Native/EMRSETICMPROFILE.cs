using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRSETICMPROFILE
	{
		public EMR emr;
		public int dwFlags;
		public int cbName;		// Number of bytes for name
		public int cbData;		// Number of bytes for data

		/// <summary>
		/// Marshalled as one byte; native data spans cbName plus cbData bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] Data;		// Data read
	}
}
