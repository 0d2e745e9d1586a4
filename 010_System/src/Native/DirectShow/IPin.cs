/*
 * Declares IPin for COM interop; each method returns the native HRESULT as an int, in native
 * vtable order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// A connection point of a filter. The media type arguments are AM_MEDIA_TYPE pointers; IntPtr.Zero leaves the type open.
	/// </summary>
	[ComImport, Guid("56a86891-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPin
	{
		[PreserveSig]
		int Connect([In] IPin pReceivePin, [In] IntPtr pmt);

		/// <summary>
		/// The other pin calls this during Connect; application code calls Connect instead.
		/// </summary>
		[PreserveSig]
		int ReceiveConnection([In] IPin pReceivePin, [In] ref AM_MEDIA_TYPE pmt);

		[PreserveSig]
		int Disconnect();

		/// <summary>
		/// On success this hands back an added reference that the caller must release, as the
		/// callers of DsPin.ConnectedPin do.
		/// </summary>
		[PreserveSig]
		int ConnectedTo(out IPin ppPin);

		/// <summary>
		/// The AM_MEDIA_TYPE filled here owns its format block, which must be freed afterwards.
		/// </summary>
		[PreserveSig]
		int ConnectionMediaType(out AM_MEDIA_TYPE pmt);

		/// <summary>
		/// PIN_INFO.filter carries a reference to the owning filter; DsPin wraps it in a DsFilter
		/// inside a using block.
		/// </summary>
		[PreserveSig]
		int QueryPinInfo(out PIN_INFO pInfo);

		[PreserveSig]
		int QueryDirection(out PIN_DIRECTION pPinDir);

		[PreserveSig]
		int QueryId([MarshalAs(UnmanagedType.LPWStr)] out string id);

		[PreserveSig]
		int QueryAccept([In] ref AM_MEDIA_TYPE pmt);

		[PreserveSig]
		int EnumMediaTypes(out IntPtr ppEnum);

		[PreserveSig]
		int QueryInternalConnections([Out] IntPtr[] ppPins, [In, Out] ref int nPin);

		[PreserveSig]
		int EndOfStream();

		[PreserveSig]
		int BeginFlush();

		[PreserveSig]
		int EndFlush();

		[PreserveSig]
		int NewSegment([In] long tStart, [In] long tStop, [In] double dRate);
	}
}
