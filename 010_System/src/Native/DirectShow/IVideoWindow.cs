/*
 * Declares the renderer's IVideoWindow as a dual COM interface. Each getter and setter returns its
 * HRESULT as an int, and the native vtable order must be kept exactly, including the pairs whose
 * getter comes first.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The video renderer window: caption, styles, owner, position and cursor (dual interface). Booleans are OATRUE/OAFALSE.
	/// </summary>
	[ComImport, Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVideoWindow
	{
		[PreserveSig]
		int put_Caption([In, MarshalAs(UnmanagedType.BStr)] string caption);

		[PreserveSig]
		int get_Caption([MarshalAs(UnmanagedType.BStr)] out string caption);

		[PreserveSig]
		int put_WindowStyle([In] int windowStyle);

		[PreserveSig]
		int get_WindowStyle(out int windowStyle);

		[PreserveSig]
		int put_WindowStyleEx([In] int windowStyleEx);

		[PreserveSig]
		int get_WindowStyleEx(out int windowStyleEx);

		/// <summary>
		/// OATRUE is -1 and OAFALSE is 0, so pass -1 rather than 1 for true here and in the other
		/// boolean setters.
		/// </summary>
		[PreserveSig]
		int put_AutoShow([In] int autoShow);

		[PreserveSig]
		int get_AutoShow(out int autoShow);

		[PreserveSig]
		int put_WindowState([In] int windowState);

		[PreserveSig]
		int get_WindowState(out int windowState);

		[PreserveSig]
		int put_BackgroundPalette([In] int backgroundPalette);

		[PreserveSig]
		int get_BackgroundPalette(out int backgroundPalette);

		[PreserveSig]
		int put_Visible([In] int visible);

		[PreserveSig]
		int get_Visible(out int visible);

		[PreserveSig]
		int put_Left([In] int left);

		[PreserveSig]
		int get_Left(out int left);

		[PreserveSig]
		int put_Width([In] int width);

		[PreserveSig]
		int get_Width(out int width);

		[PreserveSig]
		int put_Top([In] int top);

		[PreserveSig]
		int get_Top(out int top);

		[PreserveSig]
		int put_Height([In] int height);

		[PreserveSig]
		int get_Height(out int height);

		/// <summary>
		/// Makes the renderer window a child of this handle; set it back to zero before the owner
		/// window is destroyed.
		/// </summary>
		[PreserveSig]
		int put_Owner([In] IntPtr owner);

		[PreserveSig]
		int get_Owner(out IntPtr owner);

		/// <summary>
		/// Mouse and keyboard messages of the video window are forwarded to this window.
		/// </summary>
		[PreserveSig]
		int put_MessageDrain([In] IntPtr drain);

		[PreserveSig]
		int get_MessageDrain(out IntPtr drain);

		/// <summary>
		/// The getter comes before the setter here and for FullScreenMode, unlike the other pairs;
		/// swapping them would call the wrong native slot.
		/// </summary>
		[PreserveSig]
		int get_BorderColor(out int color);

		[PreserveSig]
		int put_BorderColor([In] int color);

		[PreserveSig]
		int get_FullScreenMode(out int fullScreenMode);

		[PreserveSig]
		int put_FullScreenMode([In] int fullScreenMode);

		[PreserveSig]
		int SetWindowForeground([In] int focus);

		/// <summary>
		/// Passes owner window messages, such as palette and display changes, on to the renderer.
		/// </summary>
		[PreserveSig]
		int NotifyOwnerMessage([In] IntPtr hwnd, [In] int msg, [In] IntPtr wParam, [In] IntPtr lParam);

		/// <summary>
		/// With an owner set, the position is relative to the owner's client area.
		/// </summary>
		[PreserveSig]
		int SetWindowPosition([In] int left, [In] int top, [In] int width, [In] int height);

		[PreserveSig]
		int GetWindowPosition(out int left, out int top, out int width, out int height);

		[PreserveSig]
		int GetMinIdealImageSize(out int width, out int height);

		[PreserveSig]
		int GetMaxIdealImageSize(out int width, out int height);

		[PreserveSig]
		int GetRestorePosition(out int left, out int top, out int width, out int height);

		[PreserveSig]
		int HideCursor([In] int hideCursor);

		[PreserveSig]
		int IsCursorHidden(out int hideCursor);
	}
}
