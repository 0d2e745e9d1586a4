/*
 * Exposes Windows system metrics as typed static properties. Each property calls GetSystemMetrics
 * on every read, so nothing is cached and values follow the current settings. Paired metrics are
 * read through private width and height helpers and combined into Size or Rectangle values.
 * Arguments evaluate left to right, so the width query runs before the height query, and the two
 * are separate calls. Most flag metrics become booleans by testing for a nonzero result, and three
 * properties cast the raw integer straight to an enum.
 */
using System.Drawing;

namespace System.Native
{
	public static class SystemMetrics
	{
		public static ARW Arrange
		{
			// The integer is cast to ARW without any range check, so a result that matches no ARW
			// member still comes through as that number.
			get { return (ARW)Win32.GetSystemMetrics(SM.ARRANGE); }
		}

		public static NID Digitizer
		{
			// Cast unchanged as well; test NID values against the raw bits rather than expecting
			// only declared members.
			get { return (NID)Win32.GetSystemMetrics(SM.DIGITIZER); }
		}

		public static BootType BootType
		{
			// The SM.CLEANBOOT number is mapped by cast, so BootType's members must carry the same
			// numbers the query returns.
			get { return (BootType)Win32.GetSystemMetrics(SM.CLEANBOOT); }
		}

		private static int BorderHeight
		{
			// Private helpers like this one are read only by the public Size property of the same
			// name stem.
			get { return Win32.GetSystemMetrics(SM.CYBORDER); }
		}

		public static Size BorderSize
		{
			// GetSystemMetrics returns 0 when a query fails, so a 0 by 0 size means either failure
			// or a metric that really is zero.
			get { return new Size(BorderWidth, BorderHeight); }
		}

		private static int BorderWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXBORDER); }
		}

		public static int CaptionHeight
		{
			// Only a height metric exists for the caption, so it is returned as a plain int.
			get { return Win32.GetSystemMetrics(SM.CYCAPTION); }
		}

		private static int CursorHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYCURSOR); }
		}

		public static Size CursorSize
		{
			// When both queries return 32, for example, the result is Size(32, 32).
			get { return new Size(CursorWidth, CursorHeight); }
		}

		private static int CursorWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXCURSOR); }
		}

		private static int DoubleClickHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYDOUBLECLK); }
		}

		public static Size DoubleClickSize
		{
			// Describes the rectangle around the first click within which a second click counts as
			// a double click.
			get { return new Size(DoubleClickWidth, DoubleClickHeight); }
		}

		private static int DoubleClickWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXDOUBLECLK); }
		}

		private static int DragHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYDRAG); }
		}

		public static Size DragSize
		{
			// A pointer that moves less than these extents from where it was pressed is not yet
			// treated as a drag.
			get { return new Size(DragWidth, DragHeight); }
		}

		private static int DragWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXDRAG); }
		}

		private static int EdgeHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYEDGE); }
		}

		public static Size EdgeSize
		{
			// Uses the SM.CXEDGE and SM.CYEDGE pair, which is distinct from the BorderSize pair.
			get { return new Size(EdgeWidth, EdgeHeight); }
		}

		private static int EdgeWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXEDGE); }
		}

		private static int FixedFrameHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYDLGFRAME); }
		}

		public static Size FixedFrameSize
		{
			// Reads SM.CXDLGFRAME and SM.CYDLGFRAME, the frame of a window that has a caption but
			// cannot be resized.
			get { return new Size(FixedFrameWidth, FixedFrameHeight); }
		}

		private static int FixedFrameWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXDLGFRAME); }
		}

		private static int FocusBorderHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYFOCUSBORDER); }
		}

		public static Size FocusBorderSize
		{
			// Reads the focus-rectangle edge thickness, with width first.
			get { return new Size(FocusBorderWidth, FocusBorderHeight); }
		}

		private static int FocusBorderWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXFOCUSBORDER); }
		}

		private static int FullScreenHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYFULLSCREEN); }
		}

		public static Size FullScreenSize
		{
			// Queries SM.CXFULLSCREEN and SM.CYFULLSCREEN, which are separate from the SM.CXSCREEN
			// and SM.CYSCREEN pair used by ScreenSize.
			get { return new Size(FullScreenWidth, FullScreenHeight); }
		}

		private static int FullScreenWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXFULLSCREEN); }
		}

		public static int HorizontalScrollBarArrowWidth
		{
			// The horizontal scroll bar metrics are kept as single ints rather than a Size, since
			// each one measures a different part.
			get { return Win32.GetSystemMetrics(SM.CXHSCROLL); }
		}

		public static int HorizontalScrollBarHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYHSCROLL); }
		}

		public static int HorizontalThumbWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXHTHUMB); }
		}

		private static int IconHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYICON); }
		}

		public static Size IconSize
		{
			// IconWidth is declared after this property, but static property order does not matter
			// here.
			get { return new Size(IconWidth, IconHeight); }
		}

		private static int IconSpacingHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYICONSPACING); }
		}

		public static Size IconSpacingSize
		{
			// Reads the grid cell used to arrange icons, with width before height.
			get { return new Size(IconSpacingWidth, IconSpacingHeight); }
		}

		private static int IconSpacingWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXICONSPACING); }
		}

		private static int IconWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXICON); }
		}

		public static bool IsDbcsEnabled
		{
			// The !(x == 0) form gives true for any nonzero result, such as 1 or -1.
			get { return !(Win32.GetSystemMetrics(SM.DBCSENABLED) == 0); }
		}

		public static bool IsDebug
		{
			get { return !(Win32.GetSystemMetrics(SM.DEBUG) == 0); }
		}

		public static bool IsDropDownMenuIsRightAligned
		{
			get { return !(Win32.GetSystemMetrics(SM.MENUDROPALIGNMENT) == 0); }
		}

		public static bool IsImmEnabled
		{
			get { return !(Win32.GetSystemMetrics(SM.IMMENABLED) == 0); }
		}

		public static bool IsMediaCenter
		{
			get { return !(Win32.GetSystemMetrics(SM.MEDIACENTER) == 0); }
		}

		public static bool IsMidEastEnabled
		{
			get { return !(Win32.GetSystemMetrics(SM.MIDEASTENABLED) == 0); }
		}

		public static bool IsMouseHorizontalWheelpresent
		{
			get { return !(Win32.GetSystemMetrics(SM.MOUSEHORIZONTALWHEELPRESENT) == 0); }
		}

		public static bool IsMousePresent
		{
			get { return !(Win32.GetSystemMetrics(SM.MOUSEPRESENT) == 0); }
		}

		public static bool IsMouseWheelPresent
		{
			get { return !(Win32.GetSystemMetrics(SM.MOUSEWHEELPRESENT) == 0); }
		}

		public static bool IsNetwork
		{
			// Only the lowest bit is tested, so a result of 3 gives true and 2 gives false; any
			// other bits are ignored.
			get { return !((Win32.GetSystemMetrics(SM.NETWORK) & 1) == 0); }
		}

		public static bool IsRemoteControl
		{
			get { return !(Win32.GetSystemMetrics(SM.REMOTECONTROL) == 0); }
		}

		public static bool IsRemoteSession
		{
			get { return !(Win32.GetSystemMetrics(SM.REMOTESESSION) == 0); }
		}

		public static bool IsShowSounds
		{
			get { return !(Win32.GetSystemMetrics(SM.SHOWSOUNDS) == 0); }
		}

		public static bool IsShuttingDown
		{
			get { return !(Win32.GetSystemMetrics(SM.SHUTTINGDOWN) == 0); }
		}

		public static bool IsSlateMode
		{
			get { return Win32.GetSystemMetrics(SM.CONVERTIBLESLATEMODE) == 0; }
		}

		public static bool IsSlowMachine
		{
			get { return !(Win32.GetSystemMetrics(SM.SLOWMACHINE) == 0); }
		}

		public static bool IsStarterEdition
		{
			get { return !(Win32.GetSystemMetrics(SM.STARTER) == 0); }
		}

		public static bool IsSystemDocked
		{
			get { return !(Win32.GetSystemMetrics(SM.SYSTEMDOCKED) == 0); }
		}

		public static bool SupportsTabletMode
		{
			get { return !(Win32.GetSystemMetrics(SM.TABLETPC) == 0); }
		}

		public static bool IsWindowsForPen
		{
			get { return !(Win32.GetSystemMetrics(SM.PENWINDOWS) == 0); }
		}

		public static bool IsWindowsServer2003R2
		{
			get { return !(Win32.GetSystemMetrics(SM.SERVERR) == 0); }
		}

		public static int KanjiWindowHeight
		{
			// Returned as a single height value because the query has no width counterpart.
			get { return Win32.GetSystemMetrics(SM.CYKANJIWINDOW); }
		}

		private static int MaximizedWindowHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMAXIMIZED); }
		}

		public static Size MaximizedWindowSize
		{
			// Reads the default size of a maximized window on the primary display, one query per
			// component.
			get { return new Size(MaximizedWindowWidth, MaximizedWindowHeight); }
		}

		private static int MaximizedWindowWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMAXIMIZED); }
		}

		public static int MaximumTouches
		{
			// Returns the raw count, which is 0 when no touch digitizer reports contacts.
			get { return Win32.GetSystemMetrics(SM.MAXIMUMTOUCHES); }
		}

		private static int MaximumTrackingHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMAXTRACK); }
		}

		public static Size MaximumTrackingSize
		{
			// Combines SM.CXMAXTRACK and SM.CYMAXTRACK, the largest size a window can be dragged
			// to.
			get { return new Size(MaximumTrackingWidth, MaximumTrackingHeight); }
		}

		private static int MaximumTrackingWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMAXTRACK); }
		}

		private static int MenuBarButtonHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMENUSIZE); }
		}

		public static Size MenuBarButtonSize
		{
			// Reads the button size in a window's menu bar, width first.
			get { return new Size(MenuBarButtonWidth, MenuBarButtonHeight); }
		}

		private static int MenuBarButtonWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMENUSIZE); }
		}

		private static int MenuCheckMarkHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMENUCHECK); }
		}

		public static Size MenuCheckMarkSize
		{
			// Reads the default check-mark bitmap size, width first.
			get { return new Size(MenuCheckMarkWidth, MenuCheckMarkHeight); }
		}

		private static int MenuCheckMarkWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMENUCHECK); }
		}

		public static int MenuHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMENU); }
		}

		private static int MinimizedSpacingHeight
		{
			// The minimized-spacing helpers feed MininimizedSpacingSize, which is declared further
			// down, apart from them.
			get { return Win32.GetSystemMetrics(SM.CYMINSPACING); }
		}

		private static int MinimizedSpacingWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMINSPACING); }
		}

		private static int MinimizedWindowHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMINIMIZED); }
		}

		public static Size MinimizedWindowSize
		{
			get { return new Size(MinimizedWindowWidth, MinimizedWindowHeight); }
		}

		private static int MinimizedWindowWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMINIMIZED); }
		}

		private static int MinimumTrackingHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMINTRACK); }
		}

		public static Size MinimumTrackingSize
		{
			// Combines SM.CXMINTRACK and SM.CYMINTRACK, the smallest size a window can be dragged
			// to.
			get { return new Size(MinimumTrackingWidth, MinimumTrackingHeight); }
		}

		private static int MinimumTrackingWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMINTRACK); }
		}

		private static int MinimumWindowHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYMIN); }
		}

		public static Size MinimumWindowSize
		{
			// Reads SM.CXMIN and SM.CYMIN, which differ from the tracking minimum above.
			get { return new Size(MinimumWindowWidth, MinimumWindowHeight); }
		}

		private static int MinimumWindowWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXMIN); }
		}

		/// <summary>
		/// Width comes from SM.CXMINSPACING and height from SM.CYMINSPACING, as two queries.
		/// </summary>
		public static Size MininimizedSpacingSize
		{
			get { return new Size(MinimizedSpacingWidth, MinimizedSpacingHeight); }
		}

		public static int MonitorCount
		{
			// Counts the visible display monitors; because it is read fresh each time, it changes
			// as monitors are added or removed.
			get { return Win32.GetSystemMetrics(SM.CMONITORS); }
		}

		public static int MouseButtonsCount
		{
			// Returns 0 when no mouse is installed.
			get { return Win32.GetSystemMetrics(SM.CMOUSEBUTTONS); }
		}

		public static int PaddedBorderWidth
		{
			// Has no height counterpart, so no Size is built for it.
			get { return Win32.GetSystemMetrics(SM.CXPADDEDBORDER); }
		}

		public static bool SameDisplayFormat
		{
			// Any nonzero result becomes true.
			get { return !(Win32.GetSystemMetrics(SM.SAMEDISPLAYFORMAT) == 0); }
		}

		private static int ScreenHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYSCREEN); }
		}

		public static Size ScreenSize
		{
			// Covers the primary monitor only; for all monitors together, use VirtualScreenBounds.
			get { return new Size(ScreenWidth, ScreenHeight); }
		}

		private static int ScreenWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXSCREEN); }
		}

		private static int SizingBorderHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYFRAME); }
		}

		public static Size SizingBorderSize
		{
			// Reads SM.CXFRAME and SM.CYFRAME, the border of a window that can be resized.
			get { return new Size(SizingBorderWidth, SizingBorderHeight); }
		}

		private static int SizingBorderWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXFRAME); }
		}

		private static int SmallCaptionButtonHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYSMSIZE); }
		}

		public static Size SmallCaptionButtonSize
		{
			// Reads the small caption button pair, with width first.
			get { return new Size(SmallCaptionButtonWidth, SmallCaptionButtonHeight); }
		}

		private static int SmallCaptionButtonWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXSMSIZE); }
		}

		public static int SmallCaptionHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYSMCAPTION); }
		}

		private static int SmallIconHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYSMICON); }
		}

		public static Size SmallIconSize
		{
			// Reads the recommended small icon size, for example 16 by 16.
			get { return new Size(SmallIconWidth, SmallIconHeight); }
		}

		private static int SmallIconWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXSMICON); }
		}

		public static int SwapButton
		{
			// Left as the raw int instead of a bool, so callers compare it against 0 themselves.
			get { return Win32.GetSystemMetrics(SM.SWAPBUTTON); }
		}

		private static int TitleBarButtonHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYSIZE); }
		}

		public static Size TitleBarButtonSize
		{
			// Reads SM.CXSIZE and SM.CYSIZE, the title bar button size.
			get { return new Size(TitleBarButtonWidth, TitleBarButtonHeight); }
		}

		private static int TitleBarButtonWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXSIZE); }
		}

		public static int VerticalScrollBarArrowHeight
		{
			// The vertical scroll bar metrics mirror the horizontal ones, as single ints.
			get { return Win32.GetSystemMetrics(SM.CYVSCROLL); }
		}

		public static int VerticalScrollBarWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXVSCROLL); }
		}

		public static int VerticalThumbHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYVTHUMB); }
		}

		public static Rectangle VirtualScreenBounds
		{
			// Makes four queries in X, Y, width, height order. X and Y can be negative when a
			// monitor lies left of or above the primary one; for example, X -1920, Y 0, width 3840
			// and height 1080 spans two side-by-side 1920-wide screens.
			get { return new Rectangle(VirtualScreenX, VirtualScreenY, VirtualScreenWidth, VirtualScreenHeight); }
		}

		private static int VirtualScreenHeight
		{
			get { return Win32.GetSystemMetrics(SM.CYVIRTUALSCREEN); }
		}

		public static Size VirtualScreenSize
		{
			// Gives the same extent as VirtualScreenBounds without its origin.
			get { return new Size(VirtualScreenWidth, VirtualScreenHeight); }
		}

		private static int VirtualScreenWidth
		{
			get { return Win32.GetSystemMetrics(SM.CXVIRTUALSCREEN); }
		}

		private static int VirtualScreenX
		{
			// The left edge of the virtual screen, in primary-monitor coordinates.
			get { return Win32.GetSystemMetrics(SM.XVIRTUALSCREEN); }
		}

		private static int VirtualScreenY
		{
			get { return Win32.GetSystemMetrics(SM.YVIRTUALSCREEN); }
		}
	}
}
