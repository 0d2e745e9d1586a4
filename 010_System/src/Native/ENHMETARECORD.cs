/*
 * Generic record of type and size, with dParm marshalling only its first parameter int.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct ENHMETARECORD
	{
		public int iType;
		public int nSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public int[] dParm;
	}
}
