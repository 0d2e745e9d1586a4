/*
 * Header, bounds, vertex and triangle counts, and mode; Ver marshals one TRIVERTEX even when nVer
 * is larger.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRGRADIENTFILL
	{
		public EMR emr;
		public RECT rclBounds;
		public int nVer;
		public int nTri;
		public uint ulMode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
        public TRIVERTEX[] Ver;
	}
}
