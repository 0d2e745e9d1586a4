/*
 * Declares IGraphBuilder with the IFilterGraph methods repeated first, because a COM import
 * interface does not inherit its base's vtable slots. Removing or reordering them would shift
 * every later call onto the wrong native method.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The filter graph with intelligent connect; the IFilterGraph slots come first.
	/// </summary>
	[ComImport, Guid("56a868a9-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGraphBuilder
	{
		[PreserveSig]
		int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);

		[PreserveSig]
		int RemoveFilter([In] IBaseFilter pFilter);

		[PreserveSig]
		int EnumFilters(out IEnumFilters ppEnum);

		[PreserveSig]
		int FindFilterByName([In, MarshalAs(UnmanagedType.LPWStr)] string pName, out IBaseFilter ppFilter);

		[PreserveSig]
		int ConnectDirect([In] IPin ppinOut, [In] IPin ppinIn, [In] IntPtr pmt);

		[PreserveSig]
		int Reconnect([In] IPin ppin);

		[PreserveSig]
		int Disconnect([In] IPin ppin);

		[PreserveSig]
		int SetDefaultSyncSource();

		/// <summary>
		/// Tries a direct connection first and then inserts intermediate filters; DsPin.Connect
		/// always passes its output pin first.
		/// </summary>
		[PreserveSig]
		int Connect([In] IPin ppinOut, [In] IPin ppinIn);

		[PreserveSig]
		int Render([In] IPin ppinOut);

		/// <summary>
		/// lpcwstrPlayList is reserved and must be null.
		/// </summary>
		[PreserveSig]
		int RenderFile([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFile, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrPlayList);

		[PreserveSig]
		int AddSourceFilter([In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFileName, [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFilterName, out IBaseFilter ppFilter);

		/// <summary>
		/// hFile is a raw Win32 file handle; zero turns logging off.
		/// </summary>
		[PreserveSig]
		int SetLogFile(IntPtr hFile);

		[PreserveSig]
		int Abort();

		[PreserveSig]
		int ShouldOperationContinue();
	}
}
