using System.Native.Diagnostics;
using System.Native.Drawing;
using System.Native.Properties;

namespace System.Native
{
	public static partial class Win32
	{
		/// <summary>Retrieves a handle to the window (if any) that has captured the mouse. Only one window at a time can capture the mouse; this window receives mouse input whether or not the cursor is within its borders. </summary>
		/// <remarks><para>An application calls the GetCapture function to determine whether it has captured the mouse.</para>
		/// <para>An application calls the SetCapture function to capture the mouse.</para></remarks>
		public static IntPtr GetCapture()
		{
			// Zero means no window of this thread has capture.
			IntPtr result = GetCapture_();
			return result;
		}

		/// <summary>Retrieves the current double-click time for the mouse.</summary>
		/// <remarks>A double-click is a series of two clicks of the mouse button, the second occurring within a specified time after the first. The double-click time is the maximum number of milliseconds that may occur between the first and second click of a double-click.</remarks>
		public static TimeSpan GetDoubleClickTime()
		{
			return TimeSpan.FromMilliseconds(GetDoubleClickTime_());
		}

		/// <summary>The mouse_event function synthesizes mouse motion and button clicks.</summary>
		/// <remarks>The purpose of this function is to synthesize mouse events. The cursor must be visible in order for the system to generate mouse events, so call ShowCursor if necessary to show the cursor. Using the SendInput function is better than using mouse_event.</remarks>
		public static void mouse_event(MOUSEEVENTF flags, uint x, uint y, uint data, uint extraInfo)
		{
			// The 32-bit extra info is widened to UIntPtr for the native signature.
			mouse_event(flags, x, y, data, new UIntPtr(extraInfo));
		}

		/// <summary>Releases the mouse capture from a window in the current thread and restores normal mouse input processing.</summary>
		/// <remarks>The function fails if the calling thread does not own the mouse capture.</remarks>
		public static void ReleaseCapture()
		{
			MustEqual(ReleaseCapture_(), true);
		}

		/// <summary>Sets the mouse capture to the specified window belonging to the current thread.</summary>
		/// <remarks><para><b>SetCapture</b> captures mouse input either when the mouse is over the capturing window, or when the mouse button was pressed while the mouse was over the capturing window and the button is still down. Only one window at a time can capture the mouse.</para>
		/// <para>If the mouse cursor is over a window created by another thread, the system will direct mouse input to the specified window only if a mouse button is down.</para>
		/// <para>To release the mouse capture, call the ReleaseCapture function.</para></remarks>
		public static void SetCapture(IntPtr hWnd)
		{
			// SetCapture returns the previous capture window, which is zero when none existed.
			SetCapture_(hWnd);
		}

		/// <summary>Sets the current double-click time for the mouse.</summary>
		/// <remarks>A double-click is a series of two clicks of the mouse button, the second occurring within a specified time after the first. The double-click time is the maximum number of milliseconds that may occur between the first and second click of a double-click.</remarks>
		public static void SetDoubleClickTime(TimeSpan interval)
		{
			// Fractions of a millisecond are truncated, and a negative interval wraps to a very
			// large uint.
			MustEqual<bool>(SetDoubleClickTime((uint)interval.TotalMilliseconds), true);
		}
	}
}
