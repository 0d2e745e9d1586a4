/*
 * Declares the Sample Grabber's interface for COM interop; each method returns the native HRESULT
 * as an int, in native vtable order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The Sample Grabber filter (qedit): media type, buffering, one-shot mode and the callback.
	/// </summary>
	[ComImport, Guid("6b652fff-11fe-4fce-92ad-0266b5d7c78f"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISampleGrabber
	{
		[PreserveSig]
		int SetOneShot([In, MarshalAs(UnmanagedType.Bool)] bool oneShot);

		[PreserveSig]
		int SetMediaType([In] ref AM_MEDIA_TYPE pmt);

		[PreserveSig]
		int GetConnectedMediaType(out AM_MEDIA_TYPE pmt);

		/// <summary>
		/// GetCurrentBuffer only has data once buffering is turned on here; call it first with
		/// pBuffer zero to read the needed size.
		/// </summary>
		[PreserveSig]
		int SetBufferSamples([In, MarshalAs(UnmanagedType.Bool)] bool bufferThem);

		[PreserveSig]
		int GetCurrentBuffer([In, Out] ref int pBufferSize, [Out] IntPtr pBuffer);

		[PreserveSig]
		int GetCurrentSample(out IntPtr ppSample);

		/// <summary>
		/// whichMethodToCallback 0 calls SampleCB and 1 calls BufferCB.
		/// </summary>
		[PreserveSig]
		int SetCallback([In] ISampleGrabberCB pCallback, [In] int whichMethodToCallback);
	}
}
