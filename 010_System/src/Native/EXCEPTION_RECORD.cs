/*
 * ExceptionRecord and ExceptionAddress are pointer-sized, and ExceptionInformation marshals 15
 * inline entries as 4-byte U4 values, alongside a NumberParameters count.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EXCEPTION_RECORD
	{
		public EXCEPTION ExceptionCode;
		public EXCEPTION ExceptionFlags;
		public nint ExceptionRecord;
		public nint ExceptionAddress;
		public uint NumberParameters;
		[MarshalAs(UnmanagedType.ByValArray, ArraySubType=UnmanagedType.U4, SizeConst=15)]
		public EXCEPTION[] ExceptionInformation;
	}    
}
