/*
 * Declares IFilterGraph for COM interop; every method returns the native HRESULT as an int, and
 * the order must match the native vtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The filter graph: adds, finds and directly connects filters.
	/// </summary>
	[ComImport, Guid("56a8689f-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFilterGraph
	{
		[PreserveSig]
		int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);

		[PreserveSig]
		int RemoveFilter([In] IBaseFilter pFilter);

		[PreserveSig]
		int EnumFilters(out IEnumFilters ppEnum);

		[PreserveSig]
		int FindFilterByName([In, MarshalAs(UnmanagedType.LPWStr)] string pName, out IBaseFilter ppFilter);

		/// <summary>
		/// Joins two pins with no intermediate filters; pmt may be IntPtr.Zero to let the pins
		/// agree on a type.
		/// </summary>
		[PreserveSig]
		int ConnectDirect([In] IPin ppinOut, [In] IPin ppinIn, [In] IntPtr pmt);

		[PreserveSig]
		int Reconnect([In] IPin ppin);

		[PreserveSig]
		int Disconnect([In] IPin ppin);

		[PreserveSig]
		int SetDefaultSyncSource();
	}
}
