using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native
{
    #region Public methods

    public static partial class Win32
    {
        /// <summary>
        /// Redraws the entire window including frame, non-client areas and child windows.
        /// </summary>
        /// <param name="hWnd">Handle to a window</param>
        public static void RedrawWindow(nint hWnd)
        {
            // Invalidates the client area and frame of this window and of every child window; the
            // call returns without any check of success.
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }

        /// <summary>
        /// Changes the parent window of the specified child window
        /// </summary>
        /// <param name="child">Handle to the child window</param>
        /// <param name="newParent">Handle to the new parent window</param>
        /// <returns>If the function succeeds, the return value is the handle to the previous parent window</returns>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static nint SetParent(nint child, nint newParent)
        {
            // A previous parent of zero is treated as failure and throws, so moving a window that
            // had no parent also throws.
            return (SetParent_(child, newParent)).MustNotEqual<nint>(nint.Zero);
        }

        /// <summary>
        /// Maintains the z-order of a child window. The z-order indicates the position of the window's layered within an application's window stack. 
        /// A window with a higher z-order tends to obscure a window with a lower one.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="zorder">Handle to the window behind which this window should be placed; otherwise, one of the HWND values.</param>
        /// <param name="x">Specifies the new position of the left side of the window, in client coordinates.</param>
        /// <param name="y">Specifies the new position of the top of the window, in client coordinates.</param>
        /// <param name="width">Specifies the new width of the window, in pixels.</param>
        /// <param name="height">Specifies the new height of the window, in pixels.</param>
        /// <param name="flags">Specifies the window position flags.</param>
        public static void SetWindowPos(
            nint hWnd,
            HWND zorder,
            int x,
            int y,
            int width,
            int height,
            SWP flags)
        {
            // The HWND value is widened through int so that a negative member keeps its sign as a
            // handle value.
            SetWindowPos(hWnd, (nint)(int)zorder, x, y, width, height, flags).MustEqual<bool>(true);
        }

        /// <summary>
        /// Maintains the z-order of a child window. The z-order indicates the position of the window's layered within an application's window stack. 
        /// A window with a higher z-order tends to obscure a window with a lower one.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="zorder">Handle to the window behind which this window should be placed; otherwise, one of the HWND values.</param>
        /// <param name="bounds">A System.Drawing.Rectangle structure that contains the new position and size of the window.</param>
        /// <param name="flags">Specifies the window position flags.</param>
        public static void SetWindowPos(nint hWnd, HWND zorder, System.Drawing.Rectangle bounds, SWP flags)
        {
            SetWindowPos(hWnd, zorder, bounds.X, bounds.Y, bounds.Width, bounds.Height, flags);
        }

        /// <summary>
        /// Changes the size, position, and Z order of a child, popup, or top-level window.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="x">Specifies the new position of the left side of the window, in client coordinates.</param>
        /// <param name="y">Specifies the new position of the top of the window, in client coordinates.</param>
        public static void SetWindowPos(nint hWnd, int x, int y)
        {
            // NOSIZE makes the zero width and height be ignored, and TOP also places the window at
            // the top of the z-order.
            SetWindowPos(hWnd, HWND.TOP, x, y, 0, 0, SWP.NOSIZE);
        }

        /// <summary>
        /// Changes the size, position, and Z order of a child, popup, or top-level window.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="position">A System.Drawing.Point structure containing the position to set the window.</param>
        public static void SetWindowPos(nint hWnd, System.Drawing.Point position)
        {
            SetWindowPos(hWnd, position.X, position.Y);
        }

        /// <summary>
        /// Changes the text of the specified window’s title bar (if it has one). If the specified window is a control, the text of the control is changed.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="text">The new title or control text.</param>
        public static void SetWindowText(nint hWnd, string text)
        {
            SetWindowText_(hWnd, text).MustEqual<bool>(true);
        }

        /// <summary>
        /// Changes the text of the specified window’s title bar (if it has one). If the specified window is a control, the text of the control is changed.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="text">The new title or control text.</param>
        public static void SetWindowText(SafeHandle hWnd, string text)
        {
            if (hWnd == null)
                throw new ArgumentNullException("hWnd");
            // The raw handle is passed on without a reference being added, so the caller must keep
            // the SafeHandle alive until the call returns.
            SetWindowText(hWnd.DangerousGetHandle(), text);
        }

        /// <summary>
        /// Sets the specified window's show state.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="cmdShow">Show state to set.</param>
        public static void ShowWindow(nint hWnd, SW cmdShow)
        {
            ShowWindow_(hWnd, cmdShow);
        }

        /// <summary>
        /// Retrieves the handle to the active window attached to the calling thread's message queue.
        /// </summary>
        /// <param name="result">Handle to the active window attached to the calling thread's message queue.</param>
        public static bool TryGetActiveWindow(out nint result)
        {
            result = GetActiveWindow_();
            return result != nint.Zero;
        }

        /// <summary>
        /// Gets the main window handle for the current process. 
        /// </summary>
        /// <param name="hWnd">The main window handle for the current process if it is available; otherwise IntPtr.Zero.</param>
        /// <returns>The main window handle for the current process if it is available; otherwise IntPtr.Zero.</returns>
        public static bool TryGetMainWindowHandle(out nint hWnd)
        {
            // Reads the handle the runtime reports for this process; zero means no main window is
            // known.
            hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            return hWnd != nint.Zero;
        }

        /// <summary>
        /// Retrieves the handle to the specified window's parent or owner.
        /// </summary>
        /// <param name="hWnd">Handle to the window whose parent window handle is to be retrieved.</param>
        /// <param name="result">The window handle to the specified window.</param>
        public static bool TryGetParent(nint hWnd, out nint result)
        {
            result = GetParent_(hWnd);
            return result != nint.Zero;
        }

        /// <summary>
        /// Returns a main window handle of a window from a specified thread identifier.
        /// </summary>
        /// <param name="threadId">The thread id of the process associated with the window handle.</param>
        /// <param name="hWnd">The window handle that is associated with the thread id. If the value of <c>hWnd</c> is <c>nint.Zero</c> then the thread id does not match any window handles or
        /// multiple window handles were found.</param>
        /// <returns><c>true</c> if the thread id matches exactly one window handle; otherwise <c>false</c>.</returns>
        [Obsolete("Use TryGetMainWindowHandle instead")]
        public static bool TryGetWindowFromThreadId(int threadId, out nint hWnd)
        {
            // Collects every window whose creating thread matches; a failed thread lookup leaves
            // the id at zero, so that window never matches a real thread id.
            nint[] result =
                EnumWindows(
                    delegate (nint value)
                    {
                        int windowThreadId;
                        int processId;
                        TryGetWindowThreadProcessId(value, out windowThreadId, out processId);
                        return windowThreadId == threadId;
                    });

            // Zero or several matches both give zero, so a thread that owns two windows reports
            // failure.
            hWnd = result.Length == 1 ? result[0] : nint.Zero;
            return hWnd != nint.Zero;
        }

        /// <summary>
        /// Retrieves the dimensions of the bounding rectangle of the specified window. The dimensions are given in screen coordinates that are relative to the upper-left corner of 
        /// the screen.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="result">If the function succeeds, a rectangle position and size of the window.</param>
        public static bool TryGetWindowRect(nint hWnd, out System.Drawing.Rectangle result)
        {
            bool success = false;
            RECT windowRect;
            // The result is cleared first so the out value is an empty rectangle when the call
            // fails.
            result = default(System.Drawing.Rectangle);
            if (GetWindowRect(hWnd, out windowRect))
            {
                result = (System.Drawing.Rectangle)windowRect;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Returns a list of window handles of all windows that belong to the process matching the specified process id.
        /// </summary>
        /// <param name="processId">The process id of the process associated with the window handles.</param>
        /// <param name="hWnds">An array of window handles of all windows that belong to the matching process id.</param>
        /// <returns><c>true</c> if a window handle of a window belonging to the specified process; otherwise <c>false</c>.</returns>
        [Obsolete("Use TryGetMainWindowHandle instead")]
        public static bool TryGetWindowsFromProcessId(int processId, out nint[] hWnds)
        {
            List<nint> windows = new List<nint>();
            // Scans every top-level window, so the cost grows with the number of windows on the
            // system.
            foreach (nint hWnd in EnumerateWindows().Where(hWnd => processId == GetWindowProcessId(hWnd)))
            {
                windows.Add(hWnd);
            }
            hWnds = windows.ToArray();
            return hWnds.Length > 0;
        }

        /// <summary>
        /// Retrieves the identifier of the thread that created the specified window.
        /// </summary>
        /// <param name="hWnd">Handle to a window</param>
        /// <param name="threadId">If successful, the identifier of the thread that created the window, otherwise zero.</param>
        /// <param name="processId">Identifies the process that created the window.</param>
        /// <returns><c>true</c> if the threadId does not equal zero; otherwise <c>false</c>.</returns>
        public static bool TryGetWindowThreadProcessId(nint hWnd, out int threadId, out int processId)
        {
            threadId = GetWindowThreadProcessId_(hWnd, out processId);
            return threadId != 0;
        }

        /// <summary>
        /// Updates the client area of the specified window by sending a WM_PAINT message to the window if the window's update region is not empty. 
        /// The function sends a WM_PAINT message directly to the window procedure of the specified window, bypassing the application queue. 
        /// If the update region is empty, no message is sent.
        /// </summary>
        /// <param name="hWnd">Handle to the window</param>
        public static void UpdateWindow(nint hWnd)
        {
            UpdateWindow_(hWnd).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Retrieves a handle to the window that contains the specified point.
        /// </summary>
        /// <param name="point">The point to be checked.</param>
        /// <returns>Returns a handle to the window that contains the specified point.</returns>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static nint WindowFromPoint(System.Drawing.Point point)
        {
            POINT p = (POINT)point;
            return (WindowFromPoint(ref p)).MustNotEqual<nint>(nint.Zero);
        }

        /// <summary>
        /// Retrieves information about the specified icon or cursor.
        /// </summary>
        /// <param name="icon">The icon to retrieve information about.</param>
        /// <returns></returns>
        public static ICONINFO GetIconInfo(System.Drawing.Icon icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");
            ICONINFO result;
            GetIconInfo(icon.Handle, out result).MustEqual<bool>(true);
            return result;
        }

        /// <summary>
        /// Retrieves information about the specified icon or cursor.
        /// </summary>
        /// <param name="standardIcon">The standard cursor to retrieve information about.</param>
        /// <returns></returns>
        public static ICONINFO GetIconInfo(IDC standardIcon)
        {
            ICONINFO result;
            GetIconInfo((nint)standardIcon, out result).MustEqual<bool>(true);
            return result;
        }

        /// <summary>
        /// Retrieves information about the specified icon or cursor.
        /// </summary>
        /// <param name="standardIcon">The standard icon to retrieve information about.</param>
        /// <returns></returns>
        public static ICONINFO GetIconInfo(IDI standardIcon)
        {
            ICONINFO result;
            GetIconInfo((nint)standardIcon, out result).MustEqual<bool>(true);
            return result;
        }
        
        /// <summary>
        /// Converts an icon into a bitmap.
        /// </summary>
        /// <param name="icon">The icon to convert.</param>
        public static System.Drawing.Bitmap CreateBitmap(System.Drawing.Icon icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");
            ICONINFO info = GetIconInfo(icon);
            info.hBitmapColor.MustNotEqual(nint.Zero);
            return GetBitmap(info.hBitmapColor);
        }
    }

    #endregion

    partial class Win32
    {
        #region Extension methods

        /// <summary>
        /// A null SafeHandle becomes a zero handle instead of throwing; callers that need a real
        /// handle check for null themselves.
        /// </summary>
        internal static nint GetHandleOrZero(SafeHandle handle)
        {
            return handle != null ? handle.DangerousGetHandle() : nint.Zero;
        }

        /// <summary>
        /// Throws when the native result equals the failure value, so callers chain it straight
        /// onto the call and receive the value back unchanged.
        /// </summary>
        private static T MustNotEqual<T>(this T value, T checkValue)
        {
            if (object.Equals(value, checkValue))
                throw new System.ComponentModel.Win32ExceptionCF();
            return value;
        }

        /// <summary>
        /// The value is rejected if it equals checkValue or any one of otherCheckValues.
        /// </summary>
        private static T MustNotEqual<T>(this T value, T checkValue, params T[] otherCheckValues)
        {
            if (otherCheckValues == null)
                throw new ArgumentNullException("otherCheckValues");
            if (object.Equals(value, checkValue))
                throw new System.ComponentModel.Win32ExceptionCF();
            foreach (T otherCheckValue in otherCheckValues)
                if (object.Equals(value, otherCheckValue))
                    throw new System.ComponentModel.Win32ExceptionCF();
            return value;
        }

        private static T MustEqual<T>(this T value, T checkValue)
        {
            if (!object.Equals(value, checkValue))
                throw new System.ComponentModel.Win32ExceptionCF();
            return value;
        }

        /// <summary>
        /// The value passes if it equals checkValue or any one of otherCheckValues; otherwise it
        /// throws.
        /// </summary>
        private static T MustEqual<T>(this T value, T checkValue, params T[] otherCheckValues)
        {
            if (otherCheckValues == null)
                throw new ArgumentNullException("otherCheckValues");
            if (!object.Equals(value, checkValue))
            {
                bool checkOther = false;
                foreach (T otherCheckValue in otherCheckValues)
                    if (object.Equals(value, otherCheckValue))
                    {
                        checkOther = true;
                        break;
                    }
                if (!checkOther) 
                    throw new System.ComponentModel.Win32ExceptionCF();
            }
            return value;
        }

        private static T MustBeGreaterThan<T>(this T value, T checkValue) where T : IComparable<T>
        {
            // A CompareTo result below 1 means equal or smaller, so an equal value is also
            // rejected.
            if (value.CompareTo(checkValue) < 1)
                throw new System.ComponentModel.Win32ExceptionCF();
            return value;
        }

        /// <summary>
        /// Two nulls count as equal, but null and an empty array do not; elements are compared by
        /// object.Equals.
        /// </summary>
        internal static bool ArrayEquals<T>(T[] value1, T[] value2)
        {
            bool result;
            if (value1 == null)
            {
                result = (value2 == null);
            }
            else if (value2 == null)
            {
                result = false;
            }
            else if (value1.Length != value2.Length)
            {
                result = false;
            }
            else
            {
                result = true;
                for (int i = 0; i < value1.Length; i++)
                {
                    if (!object.Equals(value1[i], value2[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        internal static int GetArrayHashCode<T>(T[] value)
        {
            // Null hashes to 0 and empty to 1 so that they differ; because XOR does not depend on
            // order, arrays holding the same elements in another order collide.
            int result = value == null ? 0 :
                value.Length == 0 ? 1 : value.Aggregate(0, (current, t) => current ^ ((t == null ? 0 : t.GetHashCode()) * 397));
            return result;
        }

        #endregion
    }
}
