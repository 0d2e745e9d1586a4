/*
 * Sends pager-control messages to a window handle, one wrapper per PGM message, with no checks on
 * the handle. Integer results are cast from the message result, and color results go through
 * ColorIntPtrConverter. The wrappers that read the drop target, recalculate the size or set the
 * child discard the result.
 */
using System.Drawing;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: user32.dll
	/// </summary>
	public static partial class Win32
	{
		public static void Pager_ForwardMouse(IntPtr hwnd, bool bForward)
		{
			// BooleanIntPtrConverter turns the flag into the message's wParam.
			SendMessage(hwnd, PGM.FORWARDMOUSE, BooleanIntPtrConverter.To(bForward), IntPtr.Zero);
		}
		
		public static Color Pager_GetBkColor(IntPtr hwnd)
		{
			return ColorIntPtrConverter.FromWin32 (SendMessage(hwnd, PGM.GETBKCOLOR, IntPtr.Zero, IntPtr.Zero));
		}
		
		public static int Pager_GetBorder(IntPtr hwnd)
		{
			return (int)SendMessage (hwnd, PGM.GETBORDER, IntPtr.Zero, IntPtr.Zero);
		}
		
		public static int Pager_GetButtonSize(IntPtr hwnd)
		{
			return (int)SendMessage (hwnd, PGM.GETBUTTONSIZE, IntPtr.Zero, IntPtr.Zero);
		}
		
		public static int Pager_GetButtonState(IntPtr hwnd, int iButton)
		{
			// The button index goes in lParam, and wParam is unused.
			return (int)SendMessage (hwnd, PGM.GETBUTTONSTATE, IntPtr.Zero, (IntPtr)iButton);
		}
		
		/// <summary>
		/// ppdt is the address that receives the drop-target interface pointer.
		/// </summary>
		public static void Pager_GetDropTarget(IntPtr hwnd, IntPtr ppdt)
		{
			/* Recv only, never returns a status */SendMessage(hwnd, PGM.GETDROPTARGET, IntPtr.Zero, ppdt);
		}
		
		public static int Pager_GetPos(IntPtr hwnd)
		{
			return (int)SendMessage (hwnd, PGM.GETPOS, IntPtr.Zero, IntPtr.Zero);
		}
		
		public static void Pager_RecalcSize(IntPtr hwnd)
		{
			/* Don't care about return value */SendMessage(hwnd, PGM.RECALCSIZE, IntPtr.Zero, IntPtr.Zero);
		}
		
		/// <summary>
		/// The result is the previous background color, and clr is passed unchanged in lParam.
		/// </summary>
		public static Color Pager_SetBkColor(IntPtr hwnd, int clr)
		{
			return ColorIntPtrConverter.FromWin32 (SendMessage(hwnd, PGM.SETBKCOLOR, IntPtr.Zero, (IntPtr)clr));
		}
		
		/// <summary>
		/// The result is the previous border size.
		/// </summary>
		public static int Pager_SetBorder(IntPtr hwnd, int iBorder)
		{
			return (int)SendMessage (hwnd, PGM.SETBORDER, IntPtr.Zero, (IntPtr)iBorder);
		}
		
		/// <summary>
		/// The result is the previous button size.
		/// </summary>
		public static int Pager_SetButtonSize(IntPtr hwnd, int iSize)
		{
			return (int)SendMessage (hwnd, PGM.SETBUTTONSIZE, IntPtr.Zero, (IntPtr)iSize);
		}
		
		public static void Pager_SetChild(IntPtr hwnd, IntPtr hwndChild)
		{
			/* Never returns a status */SendMessage(hwnd, PGM.SETCHILD, IntPtr.Zero, hwndChild);
		}
		
		public static int Pager_SetPos(IntPtr hwnd, int iPos)
		{
			return (int)SendMessage (hwnd, PGM.SETPOS, IntPtr.Zero, (IntPtr)iPos);
		}
		
		public static void Pager_SetScrollInfo(IntPtr hwnd, int cTimeOut, ushort cLinesPer, ushort cPixelsPerLine)
		{
			// The timeout goes in wParam, and MAKELPARAM packs lines per scroll into the low word
			// and pixels per line into the high word.
			SendMessage (hwnd, PGM.SETSCROLLINFO, (IntPtr)cTimeOut, MAKELPARAM(cLinesPer, cPixelsPerLine));
		}
	}
}
