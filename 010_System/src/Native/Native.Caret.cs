/*
 * Wraps the user32 caret functions: creating a caret from a bitmap or a size, showing, hiding and
 * destroying it, and reading or setting its position and blink time. Methods that return nothing
 * pass the native result to MustEqual or MustNotEqual. The CreateCaret overloads and
 * TrySetCaretPos hand the raw success flag back instead.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: user32.dll
	/// </summary>
	public static partial class Win32
	{
		/// <summary>
		/// Width and height are passed as 0 because the caret takes its size from the bitmap when
		/// one is given.
		/// </summary>
		public static bool CreateCaret(IntPtr hWnd, IntPtr hBitmap)
		{
			return CreateCaret(hWnd, hBitmap, 0, 0);
		}

		public static bool CreateCaret(IntPtr hWnd, SafeHandle hBitmap)
		{
			if (hBitmap == null)
				throw new ArgumentNullException("hBitmap");
			if (hBitmap.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBitmap");
				
			return CreateCaret(hWnd, hBitmap.DangerousGetHandle(), 0, 0);
		}

		/// <summary>
		/// A zero bitmap handle gives a solid caret of the requested width and height.
		/// </summary>
		public static bool CreateCaret(IntPtr hWnd, int width, int height)
		{
			return CreateCaret(hWnd, IntPtr.Zero, width, height);
		}

		public static void DestroyCaret()
		{
			MustEqual(DestroyCaret_(), true);
		}

		public static TimeSpan GetCaretBlinkTime()
		{
			// A blink time of 0 is the native failure value, so it is routed to MustNotEqual.
			uint time = MustNotEqual(GetCaretBlinkTime_(), 0U);
			return TimeSpan.FromMilliseconds ((double)time);
		}

		public static Point GetCaretPos()
		{
			POINT pt;

			MustEqual(GetCaretPos_(out pt), true);

			return (Point)pt;
		}

		public static void HideCaret(IntPtr hWnd)
		{
			MustEqual(HideCaret_(hWnd), true);
		}

		/// <summary>
		/// A zero window handle lets the native call look in the current task for the window that
		/// owns the caret.
		/// </summary>
		public static void HideCaret()
		{
			HideCaret(IntPtr.Zero);
		}

		public static void SetCaretBlinkTime(TimeSpan value)
		{
			// Spans of zero or less become 0, and fractions are truncated, so 530.7 ms gives 530.
			uint mSec = value <= TimeSpan.Zero ? 0 : (uint)value.TotalMilliseconds;
			MustEqual(SetCaretBlinkTime (mSec), true);
		}

		public static void SetCaretPos(Point value)
		{
			MustEqual(SetCaretPos (value.X, value.Y), true);
		}

		/// <summary>
		/// Failure is reported through the result instead of being routed to MustEqual.
		/// </summary>
		public static bool TrySetCaretPos(Point value)
		{
			return SetCaretPos (value.X, value.Y);
		}

		public static void ShowCaret(IntPtr hWnd)
		{
			MustEqual(ShowCaret_(hWnd), true);
		}

		public static void ShowCaret()
		{
			ShowCaret(IntPtr.Zero);
		}
	}
}
