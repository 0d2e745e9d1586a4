using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// A DirectShow filter: IPersist and IMediaFilter slots first, then the filter methods, in vtable order. The clock and the graph go as raw pointers.
	/// </summary>
	[ComImport, Guid("56a86895-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBaseFilter
	{
		[PreserveSig]
		int GetClassID(out Guid pClassID);

		[PreserveSig]
		int Stop();

		[PreserveSig]
		int Pause();

		[PreserveSig]
		int Run([In] long tStart);

		[PreserveSig]
		int GetState([In] int dwMilliSecsTimeout, out FilterState filtState);

		[PreserveSig]
		int SetSyncSource([In] IntPtr pClock);

		[PreserveSig]
		int GetSyncSource(out IntPtr pClock);

		[PreserveSig]
		int EnumPins(out IEnumPins ppEnum);

		[PreserveSig]
		int FindPin([In, MarshalAs(UnmanagedType.LPWStr)] string id, out IPin ppPin);

		[PreserveSig]
		int QueryFilterInfo(out FILTER_INFO pInfo);

		[PreserveSig]
		int JoinFilterGraph([In] IntPtr pGraph, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);

		[PreserveSig]
		int QueryVendorInfo([MarshalAs(UnmanagedType.LPWStr)] out string pVendorInfo);
	}
}
