/*
 * Declares the video renderer's IBasicVideo for COM interop. PreserveSig keeps each native HRESULT
 * as the int return, so a failure comes back as a negative number instead of an exception. As a
 * dual interface its methods follow the IDispatch slots, and their order here must match the
 * native vtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Source and destination rectangles and sizes of a video renderer (dual interface).
	/// </summary>
	[ComImport, Guid("56a868b5-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBasicVideo
	{
		/// <summary>
		/// The time per frame is a double in seconds, the reciprocal of the frame rate: 0.04 means
		/// 25 frames per second.
		/// </summary>
		[PreserveSig]
		int get_AvgTimePerFrame(out double pAvgTimePerFrame);

		[PreserveSig]
		int get_BitRate(out int pBitRate);

		[PreserveSig]
		int get_BitErrorRate(out int pBitErrorRate);

		[PreserveSig]
		int get_VideoWidth(out int pVideoWidth);

		[PreserveSig]
		int get_VideoHeight(out int pVideoHeight);

		[PreserveSig]
		int put_SourceLeft([In] int value);

		[PreserveSig]
		int get_SourceLeft(out int value);

		[PreserveSig]
		int put_SourceWidth([In] int value);

		[PreserveSig]
		int get_SourceWidth(out int value);

		[PreserveSig]
		int put_SourceTop([In] int value);

		[PreserveSig]
		int get_SourceTop(out int value);

		[PreserveSig]
		int put_SourceHeight([In] int value);

		[PreserveSig]
		int get_SourceHeight(out int value);

		[PreserveSig]
		int put_DestinationLeft([In] int value);

		[PreserveSig]
		int get_DestinationLeft(out int value);

		[PreserveSig]
		int put_DestinationWidth([In] int value);

		[PreserveSig]
		int get_DestinationWidth(out int value);

		[PreserveSig]
		int put_DestinationTop([In] int value);

		[PreserveSig]
		int get_DestinationTop(out int value);

		[PreserveSig]
		int put_DestinationHeight([In] int value);

		[PreserveSig]
		int get_DestinationHeight(out int value);

		/// <summary>
		/// Sets the whole rectangle in one call, so it never passes through the invalid rectangles
		/// that setting left, top, width and height one at a time can produce.
		/// </summary>
		[PreserveSig]
		int SetSourcePosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);

		[PreserveSig]
		int GetSourcePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);

		[PreserveSig]
		int SetDefaultSourcePosition();

		[PreserveSig]
		int SetDestinationPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);

		[PreserveSig]
		int GetDestinationPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);

		[PreserveSig]
		int SetDefaultDestinationPosition();

		[PreserveSig]
		int GetVideoSize(out int pWidth, out int pHeight);

		/// <summary>
		/// pPalette must be allocated by the caller with room for at least Entries values;
		/// pRetrieved tells how many were filled.
		/// </summary>
		[PreserveSig]
		int GetVideoPaletteEntries([In] int StartIndex, [In] int Entries, out int pRetrieved, [Out] int[] pPalette);

		/// <summary>
		/// Call once with pDIBImage zero to get the needed size in pBufferSize, allocate that many
		/// bytes, then call again to receive the packed DIB.
		/// </summary>
		[PreserveSig]
		int GetCurrentImage([In, Out] ref int pBufferSize, [Out] IntPtr pDIBImage);

		/// <summary>
		/// Returns S_OK when the default rectangle is in use and S_FALSE when it is not, so compare
		/// the result with zero instead of testing it for success.
		/// </summary>
		[PreserveSig]
		int IsUsingDefaultSource();

		[PreserveSig]
		int IsUsingDefaultDestination();
	}
}
