using System;

namespace System.Native
{
    partial class Win32
    {
        /// <summary>
        /// 	Retrieves the window that has captured the mouse.
        /// </summary>
        /// <returns></returns>
        public static nint GetCapture()
        {
            // Returns zero when no window holds the capture.
            return GetCapture_();
        }

        /// <summary>
        /// 	Gets the current double-click time for the mouse. A double-click is a series of two clicks of the mouse
        /// 	button, the second occurring within a specified time after the first. The double-click time is the maximum 
        /// 	number of milliseconds that may occur between the first and second click of a double-click.
        /// </summary>
        public static TimeSpan GetDoubleClickTime()
        {
            return TimeSpan.FromMilliseconds(GetDoubleClickTime_());
        }

        /// <summary>
        /// 	Synthesizes mouse motion and button clicks.
        /// </summary>
        /// <param name="flags">Controls various aspects of mouse motion and button clicking.</param>
        /// <param name="x">The x coordinate of the mouse.</param>
        /// <param name="y">The y coordinate of the mouse.</param>
        /// <param name="data">The amount of wheel movement. A positive value indicates that the wheel was rotated forward; a negative value indicates that the wheel was rotated backward.</param>
        /// <param name="extraInfo">An additional value associated with the mouse event.</param>
        public static void mouse_event(MOUSEEVENTF flags, uint x, uint y, uint data, uint extraInfo)
        {
            mouse_event(flags, x, y, data, new UIntPtr(extraInfo));
        }

        /// <summary>
        /// 	Releases the mouse capture from a window in the current thread and restores normal mouse input processing. A window that has captured the mouse receives all mouse input, regardless of the position of the cursor, except when a mouse button is clicked while the cursor hot spot is in the window of another thread.
        /// </summary>
        public static void ReleaseCapture()
        {
            ReleaseCapture_().MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Sets the capture to the specified window belonging to the current thread. SetCapture captures mouse input either when the mouse is over the capturing window, or when the mouse button was pressed while the mouse was over the capturing window and the button is still down. Only one window at a time can capture the mouse.
        /// </summary>
        public static void SetCapture(nint hWnd)
        {
            // The previous capture holder is returned; a zero result means no window held
            // the capture before.
            SetCapture_(hWnd);
        }

        /// <summary>
        /// 	Sets the double-click time for the mouse. A double-click is a series of two clicks of the mouse
        /// 	button, the second occurring within a specified time after the first. The double-click time is the maximum 
        /// 	number of milliseconds that may occur between the first and second click of a double-click.
        /// </summary>
        public static void SetDoubleClickTime(TimeSpan interval)
        {
            // Fractions of a millisecond are dropped; a negative span wraps when cast to uint.
            SetDoubleClickTime((uint)interval.TotalMilliseconds).MustEqual<bool>(true);
        }
    }
}
