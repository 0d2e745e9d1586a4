/*
 * Declares the graph's IMediaEventEx as a dual COM interface, returning HRESULTs as ints in native
 * vtable order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Graph events: the IMediaEvent slots, then window notification and notify flags (dual interface).
	/// </summary>
	[ComImport, Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IMediaEventEx
	{
		[PreserveSig]
		int GetEventHandle(out IntPtr hEvent);

		/// <summary>
		/// Every event taken here must be passed, with its two parameters, to FreeEventParams, or
		/// the memory those parameters hold leaks.
		/// </summary>
		[PreserveSig]
		int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, [In] int msTimeout);

		[PreserveSig]
		int WaitForCompletion([In] int msTimeout, out int pEvCode);

		[PreserveSig]
		int CancelDefaultHandling([In] int lEvCode);

		[PreserveSig]
		int RestoreDefaultHandling([In] int lEvCode);

		[PreserveSig]
		int FreeEventParams([In] EventCode lEvCode, [In] IntPtr lParam1, [In] IntPtr lParam2);

		/// <summary>
		/// The graph posts lMsg to hwnd when an event is queued; the handler then drains the queue
		/// with GetEvent and a zero timeout.
		/// </summary>
		[PreserveSig]
		int SetNotifyWindow([In] IntPtr hwnd, [In] int lMsg, [In] IntPtr lInstanceData);

		[PreserveSig]
		int SetNotifyFlags([In] int lNoNotifyFlags);

		[PreserveSig]
		int GetNotifyFlags(out int lplNoNotifyFlags);
	}
}
