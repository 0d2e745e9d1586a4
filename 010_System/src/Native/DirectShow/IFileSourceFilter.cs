using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// A source filter that reads a file. The media type arguments are AM_MEDIA_TYPE pointers and
	/// may be IntPtr.Zero.
	/// </summary>
	[ComImport, Guid("56a868a6-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFileSourceFilter
	{
		[PreserveSig]
		int Load([In, MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [In] IntPtr pmt);

		[PreserveSig]
		int GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out string pszFileName, [In] IntPtr pmt);
	}
}
