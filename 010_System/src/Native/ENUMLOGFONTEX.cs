/*
 * Inline LOGFONT, then fixed char arrays of 64, 32 and 32 elements; every field is private and no
 * member exposes them.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct ENUMLOGFONTEX
	{
		private LOGFONT elfLogFont;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
		private char[] elfFullName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		private char[] elfStyle;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		private char[] elfScript;
	}   
}
