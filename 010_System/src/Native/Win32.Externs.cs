/*
 * Binds managed signatures to exported functions of the Windows system libraries. The runtime
 * resolves each binding on its first call, so a missing module or export shows up as
 * DllNotFoundException or EntryPointNotFoundException at that call, not when the class loads.
 * Several overloads share one EntryPoint and differ only in how one argument is marshalled: a raw
 * IntPtr the caller manages, a ref structure, an array, a SafeHandle or a delegate. The file and
 * device wrappers elsewhere in this class reach the system through CancelIo, CancelIoEx,
 * DeviceIoControl and RegisterDeviceNotification_. SetLastError = true makes the runtime keep the
 * thread's last Win32 error right after the call, so Marshal.GetLastWin32Error can report it.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace System.Native
{
    // The raw P/Invoke declarations the Win32 wrappers call: the Name_ externs behind a wrapper of
    // the same name, and the overloads called in another form than the wrappers. Signatures are
    // those of the Windows SDK headers, in the parameter types the callers pass.
    public static partial class Win32
    {
        /// <summary>
        /// Plain module names let the loader search its usual paths. Winspool.drv and bthprops.cpl
        /// load the same way as any DLL; only their extensions differ. The constants spell each
        /// module the same way in every attribute, and a few modules are written inline in their
        /// attributes instead.
        /// </summary>
        const string User32 = "user32.dll", Gdi32 = "gdi32.dll", Kernel32 = "kernel32.dll", Advapi32 = "advapi32.dll",
            Winspool = "winspool.drv", Bthprops = "bthprops.cpl", Ws2_32 = "ws2_32.dll", Winmm = "winmm.dll",
            Msacm32 = "msacm32.dll", Ole32 = "ole32.dll", Comctl32 = "comctl32.dll", Msimg32 = "msimg32.dll";

        #region user32

        /// <summary>
        /// lParam is a pointer-sized integer here, so the caller passes either a number or an
        /// address it has allocated or pinned itself. SendMessage blocks until the target window
        /// procedure returns, and what the result means depends on the message.
        /// </summary>
        [DllImport(User32, EntryPoint = "SendMessageW")] static extern IntPtr SendMessage_(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The marshaller copies the string into a temporary UTF-16 buffer that lives only for the
        /// call. This suits messages that read text from lParam, and nothing written there reaches
        /// the caller.
        /// </summary>
        [DllImport(User32, EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam);
        /// <summary>
        /// A StringBuilder is marshalled in and out, so a message that fills a text buffer writes
        /// into it. The builder's capacity has to be at least the character count given in wParam,
        /// or the native side writes past the buffer.
        /// </summary>
        [DllImport(User32, EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, StringBuilder lParam);
        /// <summary>
        /// This returns zero on failure or timeout and hands back the message's own result through
        /// the out parameter. The timeout is in milliseconds, and the SMTO flags decide whether a
        /// hung target ends the wait early.
        /// </summary>
        [DllImport(User32, EntryPoint = "SendMessageTimeoutW")] static extern IntPtr SendMessageTimeout_(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, SMTO flags, int timeout, out IntPtr result);
        /// <summary>
        /// For a window of another thread this returns at once without waiting for the result. For
        /// the calling thread's own windows it behaves like SendMessage.
        /// </summary>
        [DllImport(User32, EntryPoint = "SendNotifyMessageW", SetLastError = true)] static extern bool SendNotifyMessage_(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The message is queued and the call returns without waiting. Any memory that lParam
        /// points to has to outlive this call until the receiver has handled the message.
        /// </summary>
        [DllImport(User32, EntryPoint = "PostMessageW", SetLastError = true)] public static extern IntPtr PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Every caller in the session that registers the same string gets the same message number,
        /// which lets separate processes agree on a private message. Zero means failure.
        /// </summary>
        [DllImport(User32, EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int RegisterWindowMessage_(string msg);
        /// <summary>
        /// Only the thread that created the window can destroy it. The saved last error explains a
        /// failure on a stale handle or from another thread.
        /// </summary>
        [DllImport(User32, SetLastError = true)] public static extern bool DestroyWindow(IntPtr hWnd);
        /// <summary>
        /// The answer holds only at the moment of the call, because the window can be destroyed and
        /// its handle reused right afterwards.
        /// </summary>
        [DllImport(User32)] public static extern bool IsWindow(IntPtr hWnd);
        /// <summary>
        /// Gives true only when hWnd descends from hWndParent through child windows, not through
        /// owner links.
        /// </summary>
        [DllImport(User32)] public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
        [DllImport(User32, SetLastError = true)] public static extern IntPtr SetActiveWindow(IntPtr hWnd);
        /// <summary>
        /// GetActiveWindow and GetFocus report windows tied to the calling thread's input queue and
        /// return zero when that queue has none. GetForegroundWindow reports the foreground window
        /// for the whole system.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetActiveWindow")] static extern IntPtr GetActiveWindow_();
        [DllImport(User32, EntryPoint = "GetForegroundWindow")] static extern IntPtr GetForegroundWindow_();
        [DllImport(User32, EntryPoint = "GetFocus")] static extern IntPtr GetFocus_();
        [DllImport(User32, EntryPoint = "GetDesktopWindow")] static extern IntPtr GetDesktopWindow_();
        /// <summary>
        /// For a top-level owned window this returns the owner rather than zero, so a non-zero
        /// result does not by itself prove a child relationship.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetParent", SetLastError = true)] static extern IntPtr GetParent_(IntPtr hWnd);
        /// <summary>
        /// Returns the previous parent, or zero on failure. Passing zero as the new parent makes
        /// the desktop the parent, so the window becomes top-level.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetParent", SetLastError = true)] static extern IntPtr SetParent_(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport(User32, EntryPoint = "GetTopWindow", SetLastError = true)] static extern IntPtr GetTopWindow_(IntPtr hWnd);
        /// <summary>
        /// The GW command chooses which relation to follow. Each result is a snapshot, so walking
        /// siblings with repeated calls can skip or revisit windows that are created or destroyed
        /// in between.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindow", SetLastError = true)] static extern IntPtr GetWindow_(IntPtr hWnd, GW cmd);
        /// <summary>
        /// Either string may be null to match any class or any title. Only top-level windows are
        /// searched, and case is ignored.
        /// </summary>
        [DllImport(User32, EntryPoint = "FindWindowW", CharSet = CharSet.Unicode, SetLastError = true)] internal static extern IntPtr FindWindow_(string className, string windowName);
        /// <summary>
        /// A zero parent searches the top-level windows. hWndChildAfter starts the search after
        /// that child, so calling again with the previous result walks every match in Z order.
        /// </summary>
        [DllImport(User32, EntryPoint = "FindWindowExW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter, string className, string windowName);
        [DllImport(User32, EntryPoint = "BringWindowToTop", SetLastError = true)] static extern bool BringWindowToTop_(IntPtr hWnd);
        /// <summary>
        /// Returns whether the window was disabled before the call, not whether the call succeeded,
        /// so there is no last error to keep.
        /// </summary>
        [DllImport(User32, EntryPoint = "EnableWindow")] static extern bool EnableWindow_(IntPtr hWnd, bool enable);
        [DllImport(User32, EntryPoint = "MoveWindow", SetLastError = true)] static extern bool MoveWindow_(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
        /// <summary>
        /// The SWP flags decide which of position, size and Z order take effect; values whose flag
        /// says no change are ignored. hWndInsertAfter also accepts the special topmost, top and
        /// bottom values cast to pointers.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetWindowPos", SetLastError = true)] static extern bool SetWindowPos_(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP flags);
        [DllImport(User32, EntryPoint = "SetWindowTextW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool SetWindowText_(IntPtr hWnd, string text);
        /// <summary>
        /// maxCount includes room for the terminating null, so the builder needs at least that
        /// capacity. The return value counts the characters copied without the null, and zero means
        /// either an empty title or a failure.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);
        /// <summary>
        /// The length reported can be larger than the real text but never smaller, so allocating
        /// this length plus one character is enough for GetWindowText.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowTextLengthW", SetLastError = true)] static extern int GetWindowTextLength(IntPtr hWnd);
        /// <summary>
        /// Returns whether the window was visible before the call, not whether the call succeeded.
        /// </summary>
        [DllImport(User32, EntryPoint = "ShowWindow")] static extern bool ShowWindow_(IntPtr hWnd, SW cmdShow);
        [DllImport(User32, EntryPoint = "UpdateWindow")] static extern bool UpdateWindow_(IntPtr hWnd);
        /// <summary>
        /// Returns the id of the thread that created the window and writes the owning process id
        /// through the out parameter. A zero thread id means the handle was not a window.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowThreadProcessId")] static extern int GetWindowThreadProcessId_(IntPtr hWnd, out int processId);
        /// <summary>
        /// Gives screen coordinates that include the non-client area such as borders and the
        /// caption.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
        /// <summary>
        /// Gives the client area in the window's own client coordinates, so left and top are zero
        /// and right and bottom give the width and height.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetClientRect(IntPtr hWnd, out RECT rect);
        /// <summary>
        /// The structure's length field has to hold its size before the call, which is why the
        /// structure is passed by ref rather than as out.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);
        /// <summary>
        /// Converts the point in place from the window's client coordinates to screen coordinates;
        /// ScreenToClient below does the reverse.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);
        [DllImport(User32, SetLastError = true)] static extern bool ScreenToClient(IntPtr hWnd, ref POINT point);
        /// <summary>
        /// Converts count points in place between the client coordinates of two windows, where zero
        /// means the screen; In and Out brings the converted values back. The result packs the
        /// horizontal offset in its low word and the vertical offset in its high word. Zero can be
        /// a real result, so the last error has to be cleared before the call to tell a failure
        /// apart from a zero offset.
        /// </summary>
        [DllImport(User32, EntryPoint = "MapWindowPoints", SetLastError = true)] static extern int MapWindowPoints_(IntPtr hWndFrom, IntPtr hWndTo, [In, Out] POINT[] points, int count);
        /// <summary>
        /// The point is passed by value in screen coordinates. The result is the deepest visible
        /// window under it, or zero.
        /// </summary>
        [DllImport(User32)] static extern IntPtr WindowFromPoint(POINT point);
        /// <summary>
        /// The point is in the parent's client coordinates. The CWP flags let the search skip
        /// invisible, disabled or transparent children.
        /// </summary>
        [DllImport(User32)] static extern IntPtr ChildWindowFromPointEx(IntPtr hWndParent, POINT point, CWP flags);
        /// <summary>
        /// Grows the client rectangle in place into the window rectangle that holds it for the
        /// given styles. The menu argument says whether a menu bar row is counted.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool AdjustWindowRectEx(ref RECT rect, WS style, bool menu, WS_EX exStyle);
        /// <summary>
        /// The callback runs only during this call, so the delegate needs to stay reachable only
        /// until the call returns. A callback that returns false stops the walk early, and the
        /// function may then report false itself.
        /// </summary>
        [DllImport(User32, SetLastError = true)] public static extern bool EnumWindows(EnumWindowsProc enumFunc, IntPtr lParam);
        /// <summary>
        /// Returns zero on failure. The class must be a system class or already registered for
        /// hInstance, and param reaches the new window as the creation parameter of its create
        /// messages.
        /// </summary>
        [DllImport(User32, EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr CreateWindowEx(WS_EX exStyle, string className, string windowName, WS style, int x, int y, int width, int height, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr param);
        /// <summary>
        /// Takes the atom that RegisterClass returned in place of the class name. The system tells
        /// the two forms apart because an atom fits in the low word of the pointer value.
        /// </summary>
        [DllImport(User32, EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr CreateWindowEx(WS_EX exStyle, uint classAtom, string windowName, WS style, int x, int y, int width, int height, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr param);
        /// <summary>
        /// Gives messages that a custom window procedure does not handle the standard system
        /// behaviour; its return value has to be passed back unchanged.
        /// </summary>
        [DllImport(User32, EntryPoint = "DefWindowProcW")] static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Takes the previous window procedure as the raw value that SetWindowLongPtr_ returned
        /// when subclassing, so a subclass can forward the messages it does not handle. Going
        /// through CallWindowProc is needed because the stored value may be a handle that the
        /// system translates, not a plain function address.
        /// </summary>
        [DllImport(User32, EntryPoint = "CallWindowProcW")] internal static extern IntPtr CallWindowProc_(IntPtr prevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The delegate is marshalled as a function pointer that is valid only for the duration of
        /// this call.
        /// </summary>
        [DllImport(User32, EntryPoint = "CallWindowProcW")] static extern IntPtr CallWindowProc(WndProc prevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// The 32-bit form cannot hold a pointer in a 64-bit process, so slots that hold pointers,
        /// such as the window procedure, need GetWindowLongPtr_.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowLongW", SetLastError = true)] static extern int GetWindowLong_(IntPtr hWnd, int index);
        /// <summary>
        /// 32-bit user32 does not export GetWindowLongPtrW, so on a 32-bit process this binding
        /// throws EntryPointNotFoundException when called.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowLongPtrW", SetLastError = true)] static extern IntPtr GetWindowLongPtr_(IntPtr hWnd, int index);
        /// <summary>
        /// Returns the previous value. Zero can be a valid previous value, so clearing the last
        /// error first is what tells a failure apart.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetWindowLongW", SetLastError = true)] static extern int SetWindowLong_(IntPtr hWnd, GWL index, uint value);
        /// <summary>
        /// Internal so code outside this file can swap the window procedure or other pointer slots
        /// through it. The previous value it returns is what CallWindowProc_ later forwards to.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetWindowLongPtrW", SetLastError = true)] internal static extern IntPtr SetWindowLongPtr_(IntPtr hWnd, GWL index, IntPtr value);
        /// <summary>
        /// This hands the system a pointer to a managed thunk, and the system keeps using it after
        /// the call. The delegate therefore has to stay referenced for as long as the window can
        /// call it, or the collector frees the thunk.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetWindowLongPtrW", SetLastError = true)] internal static extern IntPtr SetWindowLongPtr_(IntPtr hWnd, GWL index, WndProc value);
        /// <summary>
        /// The class forms read data shared by every window of the class rather than per-window
        /// data; the Ptr variants below are needed for values that hold pointers.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetClassLongW", SetLastError = true)] static extern int GetClassLong_(IntPtr hWnd, int index);
        [DllImport(User32, EntryPoint = "GetClassLongPtrW", SetLastError = true)] static extern IntPtr GetClassLongPtr_(IntPtr hWnd, int index);
        /// <summary>
        /// The change affects every window of the class, not only hWnd, and it returns the previous
        /// value.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetClassLongW", SetLastError = true)] static extern int SetClassLong_(IntPtr hWnd, GCL index, uint value);
        [DllImport(User32, EntryPoint = "SetClassLongPtrW", SetLastError = true)] static extern IntPtr SetClassLongPtr_(IntPtr hWnd, GCL index, IntPtr value);
        /// <summary>
        /// maxCount includes the null. The return value counts the characters copied without it,
        /// and zero means failure.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetClassNameW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);
        /// <summary>
        /// Looks the class up by name or by atom under hInstance; zero hInstance finds the system
        /// classes. The four overloads differ only in the key and in which of the layouts WNDCLASS
        /// and WNDCLASS_I receives the data.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetClassInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetClassInfo(IntPtr hInstance, string className, out WNDCLASS wndClass);
        [DllImport(User32, EntryPoint = "GetClassInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetClassInfo(IntPtr hInstance, uint classAtom, out WNDCLASS wndClass);
        [DllImport(User32, EntryPoint = "GetClassInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetClassInfo(IntPtr hInstance, string className, out WNDCLASS_I wndClass);
        [DllImport(User32, EntryPoint = "GetClassInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetClassInfo(IntPtr hInstance, uint classAtom, out WNDCLASS_I wndClass);
        /// <summary>
        /// Returns the class atom, or zero on failure. Declared as short, an atom in the upper half
        /// of the 16-bit range comes back negative and has to be converted through ushort before it
        /// goes to the uint atom overloads. For example, atom 49443 (0xC123) arrives as -16093;
        /// (uint)(ushort) gives 49443 back, while a direct (uint) cast sign-extends it to
        /// 0xFFFFC123.
        /// </summary>
        [DllImport(User32, EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)] static extern short RegisterClass_(ref WNDCLASS wndClass);
        [DllImport(User32, EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)] static extern short RegisterClass_(WNDCLASS_I wndClass);
        [DllImport(User32, EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)] static extern short RegisterClass_(WNDCLASS_D wndClass);
        [DllImport(User32, EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)] static extern short RegisterClass_(ref WNDCLASS_PTR wndClass);
        /// <summary>
        /// Fails while any window of the class still exists, so windows are destroyed first.
        /// </summary>
        [DllImport(User32, EntryPoint = "UnregisterClassW", SetLastError = true)] internal static extern bool UnregisterClass(uint classAtom, IntPtr hInstance);
        /// <summary>
        /// hookProc is a raw pointer, so whatever delegate produced it has to stay alive until
        /// UnhookWindowsHookEx. A zero threadId installs a global hook, which needs hMod to name
        /// the module that holds the procedure.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetWindowsHookExW", SetLastError = true)] static extern IntPtr SetWindowsHookEx(WH hookType, IntPtr hookProc, IntPtr hMod, int threadId);
        [DllImport(User32, SetLastError = true)] public static extern bool UnhookWindowsHookEx(IntPtr hHook);
        /// <summary>
        /// A hook procedure passes the event on through this and returns its result, unless it
        /// means to block the event.
        /// </summary>
        [DllImport(User32, EntryPoint = "CallNextHookEx")] static extern IntPtr CallNextHookEx_(IntPtr hHook, HC code, IntPtr wParam, IntPtr lParam);
        [DllImport(User32, EntryPoint = "CallMsgFilterW")] static extern bool CallMsgFilter_(ref Message msg, int code);
        /// <summary>
        /// RegisterDeviceNotification calls this, rejects a zero result through MustNotEqual and
        /// wraps any other value in a SafeNotifyHandle. The filter points to a DEV_BROADCAST
        /// structure whose size and type fields say what to watch, and the flags say whether
        /// hRecipient is a window or a service status handle.
        /// </summary>
        [DllImport(User32, EntryPoint = "RegisterDeviceNotificationW", SetLastError = true)] static extern IntPtr RegisterDeviceNotification_(IntPtr hRecipient, IntPtr notificationFilter, DEVICE_NOTIFY flags);
        /// <summary>
        /// Takes the raw handle that a successful registration above produced.
        /// </summary>
        [DllImport(User32, SetLastError = true)] public static extern bool UnregisterDeviceNotification(IntPtr handle);
        /// <summary>
        /// Fails if another registration already holds the same key and modifier combination. The
        /// id comes back in the wParam of the WM_HOTKEY message that is posted to hWnd.
        /// </summary>
        [DllImport(User32, EntryPoint = "RegisterHotKey", SetLastError = true)] static extern bool RegisterHotKey_(IntPtr hWnd, int id, MOD modifiers, VKF vk);
        [DllImport(User32, EntryPoint = "UnregisterHotKey", SetLastError = true)] static extern bool UnregisterHotKey_(IntPtr hWnd, int id);
        /// <summary>
        /// Reflects the key state as of the last message the calling thread read. A negative
        /// result, with the high bit set, means the key is down, and the low bit gives the toggle
        /// state; for example, -127 (0xFF81) means down and toggled on.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetKeyState")] static extern short GetKeyState_(Keys key);
        /// <summary>
        /// Samples the key's current physical state, whatever the calling thread has read from its
        /// queue. A negative result means the key is down at the time of the call.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetAsyncKeyState")] static extern short GetAsyncKeyState_(Keys key);
        /// <summary>
        /// dx and dy are relative moves unless the absolute flag is given, in which case they are
        /// normalized from 0 to 65535 across the screen. data carries the wheel delta or the X
        /// button number.
        /// </summary>
        [DllImport(User32)] static extern void mouse_event(MOUSEEVENTF flags, uint dx, uint dy, uint data, UIntPtr extraInfo);
        [DllImport(User32, EntryPoint = "GetCapture")] static extern IntPtr GetCapture_();
        /// <summary>
        /// Only one window at a time holds mouse capture. The previous holder is returned, and
        /// ReleaseCapture_ below gives capture up.
        /// </summary>
        [DllImport(User32, EntryPoint = "SetCapture")] static extern IntPtr SetCapture_(IntPtr hWnd);
        [DllImport(User32, EntryPoint = "ReleaseCapture", SetLastError = true)] static extern bool ReleaseCapture_();
        /// <summary>
        /// The interval is in milliseconds and is the largest gap between two clicks that still
        /// counts as a double-click.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetDoubleClickTime")] static extern uint GetDoubleClickTime_();
        [DllImport(User32, SetLastError = true)] static extern bool SetDoubleClickTime(uint interval);
        [DllImport(User32, EntryPoint = "GetCursor")] static extern IntPtr GetCursor_();
        /// <summary>
        /// Writes the position in screen coordinates and returns false on failure.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetCursorPos(out POINT point);
        [DllImport(User32, SetLastError = true)] static extern bool SetCursorPos(int x, int y);
        /// <summary>
        /// The rectangle is in screen coordinates, and the cursor stays inside it until the clip is
        /// changed.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool ClipCursor(ref RECT rect);
        /// <summary>
        /// Adjusts a display counter and returns its new value. The cursor shows only while the
        /// counter is zero or more, so every hide needs a matching show. For example, starting at
        /// 0, two calls with false give -1 and then -2, and one call with true brings it only to
        /// -1, so the cursor stays hidden.
        /// </summary>
        [DllImport(User32, EntryPoint = "ShowCursor")] static extern int ShowCursor_(bool show);
        /// <summary>
        /// The IntPtr form takes a resource id or a predefined cursor id as a pointer value, with
        /// zero hInstance for the system cursors. The string form looks up a named resource in
        /// hInstance.
        /// </summary>
        [DllImport(User32, EntryPoint = "LoadCursorW", SetLastError = true)] static extern IntPtr LoadCursor_(IntPtr hInstance, IntPtr cursorName);
        [DllImport(User32, EntryPoint = "LoadCursorW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr LoadCursor_(IntPtr hInstance, string cursorName);
        /// <summary>
        /// andPlane and xorPlane point to monochrome masks with one bit per pixel, each row padded
        /// to a 16-bit boundary.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern IntPtr CreateCursor(IntPtr hInst, int xHotSpot, int yHotSpot, int width, int height, IntPtr andPlane, IntPtr xorPlane);
        /// <summary>
        /// The bitmaps in ICONINFO are copied, so the caller still owns and deletes its own.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern IntPtr CreateIconIndirect(ref ICONINFO iconInfo);
        [DllImport(User32, SetLastError = true)] public static extern bool DestroyCursor(IntPtr hCursor);
        /// <summary>
        /// Creates copies of the mask and color bitmaps. The caller owns these copies and deletes
        /// them with DeleteObject.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO iconInfo);
        /// <summary>
        /// Each thread has one caret. It exists from CreateCaret until DestroyCaret and starts
        /// hidden; a zero bitmap gives a solid caret of the given width and height.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int width, int height);
        [DllImport(User32, EntryPoint = "DestroyCaret", SetLastError = true)] static extern bool DestroyCaret_();
        /// <summary>
        /// Show and hide calls nest, so each HideCaret_ needs its own ShowCaret_ before the caret
        /// appears again.
        /// </summary>
        [DllImport(User32, EntryPoint = "ShowCaret", SetLastError = true)] static extern bool ShowCaret_(IntPtr hWnd);
        [DllImport(User32, EntryPoint = "HideCaret", SetLastError = true)] static extern bool HideCaret_(IntPtr hWnd);
        /// <summary>
        /// Writes the caret position in the client coordinates of the window that owns the caret.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetCaretPos", SetLastError = true)] static extern bool GetCaretPos_(out POINT point);
        [DllImport(User32, SetLastError = true)] static extern bool SetCaretPos(int x, int y);
        /// <summary>
        /// The blink interval is in milliseconds.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetCaretBlinkTime", SetLastError = true)] static extern uint GetCaretBlinkTime_();
        [DllImport(User32, SetLastError = true)] static extern bool SetCaretBlinkTime(uint milliseconds);
        /// <summary>
        /// Plays the sound linked to the given alert type asynchronously and returns at once.
        /// </summary>
        [DllImport(User32, EntryPoint = "MessageBeep", SetLastError = true)] static extern bool MessageBeep_(MB type);
        /// <summary>
        /// Returns zero both on failure and for a metric whose value is zero, so zero alone does
        /// not show an error.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetSystemMetrics")] static extern int GetSystemMetrics_(SM index);
        /// <summary>
        /// The meaning of pvParam depends on the action: usually a buffer the system fills or
        /// reads, sometimes a value cast to a pointer. The SPIF flags decide whether the change is
        /// saved to the user profile and broadcast to other windows.
        /// </summary>
        [DllImport(User32, EntryPoint = "SystemParametersInfoW", SetLastError = true)] public static extern bool SystemParametersInfo(SPI action, int param, IntPtr pvParam, SPIF winIni);
        /// <summary>
        /// Returns the color of one of the system display elements as a COLORREF.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetSysColor")] static extern COLORREF GetSysColor_(COLOR index);
        /// <summary>
        /// The brush belongs to the system and is shared, so it is not deleted.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetSysColorBrush")] static extern IntPtr GetSysColorBrush_(COLOR index);
        /// <summary>
        /// The DC comes from a shared cache and has to be released when drawing ends, not deleted.
        /// Zero hWnd gives a DC for the whole screen.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetDC")] static extern IntPtr GetDC_(IntPtr hWnd);
        /// <summary>
        /// The DCX flags control clipping and caching, and hrgnClip further limits drawing when the
        /// matching flag is set.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetDCEx")] static extern IntPtr GetDCEx_(IntPtr hWnd, IntPtr hrgnClip, DCX flags);
        /// <summary>
        /// Covers the whole window including the non-client area, with its origin at the window's
        /// top-left corner.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetWindowDC")] static extern IntPtr GetWindowDC_(IntPtr hWnd);
        /// <summary>
        /// Has to be paired with EndPaint while handling the paint message. It fills PAINTSTRUCT
        /// with the area to repaint and validates that area.
        /// </summary>
        [DllImport(User32)] public static extern IntPtr BeginPaint(IntPtr hWnd, out PAINTSTRUCT paint);
        /// <summary>
        /// Takes the same PAINTSTRUCT that BeginPaint filled, which is why the structure is passed
        /// by ref.
        /// </summary>
        [DllImport(User32)] public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paint);
        /// <summary>
        /// Adds the rectangle to the update region. erase asks for a background-erase message
        /// before painting.
        /// </summary>
        [DllImport(User32)] static extern bool InvalidateRect(IntPtr hWnd, ref RECT rect, bool erase);
        /// <summary>
        /// The IntPtr form exists so zero can be passed to invalidate the whole client area.
        /// </summary>
        [DllImport(User32)] static extern bool InvalidateRect(IntPtr hWnd, IntPtr rect, bool erase);
        /// <summary>
        /// Removes the rectangle from the update region so it is not painted again.
        /// </summary>
        [DllImport(User32)] static extern bool ValidateRect(IntPtr hWnd, ref RECT rect);
        /// <summary>
        /// The zero-pointer form lets the whole window be redrawn. The RDW flags choose between
        /// invalidating, validating and painting at once.
        /// </summary>
        [DllImport(User32)] static extern bool RedrawWindow(IntPtr hWnd, IntPtr rectUpdate, IntPtr hrgnUpdate, RDW flags);
        [DllImport(User32)] static extern bool RedrawWindow(IntPtr hWnd, ref RECT rectUpdate, IntPtr hrgnUpdate, RDW flags);
        /// <summary>
        /// The pointer forms accept zero for areas the caller does not supply. The result tells
        /// whether the uncovered area is empty, simple or complex.
        /// </summary>
        [DllImport(User32)] static extern RegionType ScrollWindowEx(IntPtr hWnd, int dx, int dy, IntPtr rectScroll, IntPtr rectClip, IntPtr hrgnUpdate, IntPtr rectUpdate, SWFlags flags);
        [DllImport(User32)] static extern RegionType ScrollWindowEx(IntPtr hWnd, int dx, int dy, IntPtr rectScroll, ref RECT rectClip, IntPtr hrgnUpdate, ref RECT rectUpdate, SWFlags flags);
        /// <summary>
        /// Works only on windows with the layered extended style. The source bitmap supplies
        /// position, size and per-pixel alpha in one call.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION blend, ULW flags);
        /// <summary>
        /// Asks the window to draw itself into hdcBlt, and so can capture a window that is covered
        /// on screen.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool PrintWindow(IntPtr hWnd, IntPtr hdcBlt, PW flags);
        /// <summary>
        /// A count of -1 means the text ends at its null. With the calculate-rectangle format the
        /// call only measures, growing the rectangle in place instead of drawing, which is why it
        /// is passed by ref.
        /// </summary>
        [DllImport(User32, EntryPoint = "DrawTextW", CharSet = CharSet.Unicode)] static extern int DrawText(IntPtr hDC, string text, int count, ref RECT rect, DT format);
        [DllImport(User32, EntryPoint = "DrawTextExW", CharSet = CharSet.Unicode)] static extern int DrawTextEx(IntPtr hDC, string text, int count, ref RECT rect, int format, DRAWTEXTPARAMS parameters);
        /// <summary>
        /// The two overloads take the same native argument typed either as a BDR or as an EDGE
        /// value. The BF flags choose which sides are drawn.
        /// </summary>
        [DllImport(User32)] static extern bool DrawEdge(IntPtr hDC, ref RECT rect, BDR edge, BF flags);
        [DllImport(User32)] static extern bool DrawEdge(IntPtr hDC, ref RECT rect, EDGE edge, BF flags);
        [DllImport(User32)] static extern bool DrawFocusRect(IntPtr hDC, ref RECT rect);
        /// <summary>
        /// The DFC type and DFCS state pick which standard control part is drawn into the
        /// rectangle.
        /// </summary>
        [DllImport(User32)] static extern bool DrawFrameControl(IntPtr hDC, ref RECT rect, DFC type, DFCS state);
        /// <summary>
        /// Fills up to but not including the right and bottom edges. For example, left 0 and right
        /// 10 paints columns 0 to 9.
        /// </summary>
        [DllImport(User32)] static extern int FillRect(IntPtr hDC, ref RECT rect, IntPtr hBrush);
        /// <summary>
        /// The size and mask fields of SCROLLINFO have to be set on input; only the fields named in
        /// the mask are filled.
        /// </summary>
        [DllImport(User32)] static extern bool GetScrollInfo(IntPtr hWnd, SB bar, ref SCROLLINFO scrollInfo);
        /// <summary>
        /// show is a BOOL value passed as int: zero hides the bar, non-zero shows it.
        /// </summary>
        [DllImport(User32)] static extern bool ShowScrollBar(IntPtr hWnd, SB bar, int show);
        [DllImport(User32)] static extern bool EnableScrollBar(IntPtr hWnd, SB bar, ESB arrows);
        /// <summary>
        /// The size field of SCROLLBARINFO has to be set before the call, and idObject chooses the
        /// horizontal, vertical or control bar.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetScrollBarInfo(IntPtr hWnd, OBJID idObject, ref SCROLLBARINFO scrollBarInfo);
        /// <summary>
        /// The size field of COMBOBOXINFO has to be set before the call; the result gives the
        /// handles of the edit and list parts.
        /// </summary>
        [DllImport(User32, SetLastError = true)] public static extern bool GetComboBoxInfo(IntPtr hWnd, ref COMBOBOXINFO info);
        /// <summary>
        /// threadId zero means the foreground thread, and the size field of GUITHREADINFO has to be
        /// set first.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetGUIThreadInfo(int threadId, ref GUITHREADINFO info);
        /// <summary>
        /// The export exists only on newer Windows versions, so on older systems this binding
        /// throws EntryPointNotFoundException when called.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetAutoRotationState(out AR_STATE state);
        /// <summary>
        /// With revert false this returns a copy of the window menu that can be changed. With true
        /// the menu is reset to the default and zero is returned.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);
        /// <summary>
        /// The MF flags also say whether id is a command id or a zero-based position.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool CheckMenuItem(IntPtr hMenu, uint id, MF check);
        /// <summary>
        /// Checks one item in the range from first to last as a radio choice and clears the check
        /// on the others.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool CheckMenuRadioItem(IntPtr hMenu, uint first, uint last, uint check, MF flags);
        [DllImport(User32, SetLastError = true)] static extern bool EnableMenuItem(IntPtr hMenu, uint id, MF enable);
        [DllImport(User32, SetLastError = true)] static extern bool HiliteMenuItem(IntPtr hWnd, IntPtr hMenu, uint id, MF hilite);
        /// <summary>
        /// Removes the item without destroying a submenu attached to it.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool RemoveMenu(IntPtr hMenu, uint position, MF flags);
        /// <summary>
        /// Needed after a window's menu bar changes, or the bar is not repainted.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool DrawMenuBar(IntPtr hWnd);
        /// <summary>
        /// Returns the item's state flags. For an item that does not exist the result has all bits
        /// set, which is not a valid combination of flags.
        /// </summary>
        [DllImport(User32)] static extern MF GetMenuState(IntPtr hMenu, uint id, MF flags);
        /// <summary>
        /// idItem zero asks for the whole bar, and 1 and up ask for items. The size field of
        /// MENUBARINFO has to be set first.
        /// </summary>
        [DllImport(User32, SetLastError = true)] static extern bool GetMenuBarInfo(IntPtr hWnd, OBJID idObject, int idItem, ref MENUBARINFO info);
        [DllImport(User32, SetLastError = true)] static extern bool GetMenuInfo(IntPtr hMenu, ref MENUINFO info);
        /// <summary>
        /// byPosition decides whether item is a command id or a position. The size and mask fields
        /// of MENUITEMINFO have to be set first, and any string buffer in it needs its length set.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetMenuItemInfoW", SetLastError = true)] static extern bool GetMenuItemInfo(IntPtr hMenu, uint item, bool byPosition, ref MENUITEMINFO info);
        [DllImport(User32, SetLastError = true)] static extern bool GetMenuItemRect(IntPtr hWnd, IntPtr hMenu, uint item, ref RECT rect);
        /// <summary>
        /// devNum counts up from zero until the call returns false. A null device lists the display
        /// adapters, and an adapter's name lists its monitors; the size field of DISPLAY_DEVICE has
        /// to be set first.
        /// </summary>
        [DllImport(User32, EntryPoint = "EnumDisplayDevicesW", CharSet = CharSet.Unicode)] static extern bool EnumDisplayDevices_(string device, uint devNum, ref DISPLAY_DEVICE displayDevice, DISPLAY_DEVICE_STATE flags);
        /// <summary>
        /// DEVMODE_ENUM allows the special current and registry values as well as plain mode
        /// indices. The size field of DEVMODE has to be set first.
        /// </summary>
        [DllImport(User32, EntryPoint = "EnumDisplaySettingsW", CharSet = CharSet.Unicode)] static extern bool EnumDisplaySettings_(string deviceName, DEVMODE_ENUM modeNum, ref DEVMODE devMode);
        /// <summary>
        /// Returns a DISP code, not a BOOL. The CDS flags decide whether the change is only tested,
        /// applied for now, or also saved.
        /// </summary>
        [DllImport(User32, EntryPoint = "ChangeDisplaySettingsExW", CharSet = CharSet.Unicode)] static extern DISP ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, IntPtr hWnd, CDS flags, IntPtr param);

        #endregion

        #region gdi32, msimg32

        /// <summary>
        /// Fails for an object still selected into a DC, so the previous object is selected back
        /// first. Stock objects need no deletion.
        /// </summary>
        [DllImport(Gdi32)] public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// The caller owns the brush and frees it with DeleteObject.
        /// </summary>
        [DllImport(Gdi32)] public static extern IntPtr CreateHatchBrush(int iHatch, COLORREF color);
        /// <summary>
        /// With zero buffer and count this returns the size needed; otherwise it returns the bytes
        /// written, or zero on failure.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetObjectW")] static extern int GetObject_(IntPtr hObject, int count, IntPtr buffer);
        [DllImport(Gdi32, EntryPoint = "GetObjectW")] static extern int GetObject_(IntPtr hObject, int count, ref int buffer);
        [DllImport(Gdi32, EntryPoint = "GetObjectType")] static extern OBJ GetObjectType_(IntPtr hObject);
        /// <summary>
        /// Returns the object it replaced, which goes back into the DC before the caller deletes
        /// its own object. For a region the result is a region type instead of a handle.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "SelectObject")] static extern IntPtr SelectObject_(IntPtr hDC, IntPtr hObject);
        /// <summary>
        /// Stock objects belong to the system, so deleting them has no effect.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetStockObject")] static extern IntPtr GetStockObject_(StockObject obj);
        /// <summary>
        /// The type chooses which selected object is returned.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr GetCurrentObject(IntPtr hDC, OBJ type);
        /// <summary>
        /// The caller owns the brush and frees it with DeleteObject.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "CreateSolidBrush")] static extern IntPtr CreateSolidBrush_(COLORREF color);
        /// <summary>
        /// The bitmap is copied into the brush, so the caller still owns the bitmap.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreatePatternBrush(IntPtr hBitmap);
        [DllImport(Gdi32)] static extern bool GetBrushOrgEx(IntPtr hDC, out POINT point);
        /// <summary>
        /// The brush origin has to be set before a brush is selected for it to take effect, and the
        /// old origin comes back through the out parameter.
        /// </summary>
        [DllImport(Gdi32)] static extern bool SetBrushOrgEx(IntPtr hDC, int x, int y, out POINT previous);
        /// <summary>
        /// The right and bottom edges are excluded from the region.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);
        [DllImport(Gdi32)] static extern IntPtr CreateRectRgnIndirect(ref RECT rect);
        /// <summary>
        /// hrgnDest has to exist already and may be the same region as one of the sources. The
        /// result is the resulting region type, or an error value.
        /// </summary>
        [DllImport(Gdi32)] static extern RegionType CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, RGN mode);
        [DllImport(Gdi32)] static extern bool FillRgn(IntPtr hDC, IntPtr hrgn, IntPtr hBrush);
        /// <summary>
        /// Called with zero count and data, this returns the size needed for the region data.
        /// </summary>
        [DllImport(Gdi32)] static extern int GetRegionData(IntPtr hrgn, int count, IntPtr data);
        /// <summary>
        /// The region is copied into the DC, so the caller keeps and deletes its own; zero removes
        /// the clip region.
        /// </summary>
        [DllImport(Gdi32)] static extern RegionType SelectClipRgn(IntPtr hDC, IntPtr hrgn);
        /// <summary>
        /// The DEVMODE supplies device-specific settings for the new DC; the strings name the
        /// driver, device and output.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "CreateDCW", CharSet = CharSet.Unicode)] static extern IntPtr CreateDC_(string driver, string device, string output, ref DEVMODE initData);
        /// <summary>
        /// Changes the settings of a printer DC, and is not called while a page is in progress.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "ResetDCW")] static extern IntPtr ResetDC_(IntPtr hDC, ref DEVMODE initData);
        /// <summary>
        /// A new memory DC has only a one-by-one monochrome bitmap selected, so a real bitmap is
        /// selected into it before drawing is of any use.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreateCompatibleDC(IntPtr hDC);
        /// <summary>
        /// Returns the saved level, or zero on failure. The level can later be used to restore that
        /// state.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "SaveDC")] static extern int SaveDC_(IntPtr hDC);
        /// <summary>
        /// The index chooses which device capability is read, such as size, resolution or color
        /// depth.
        /// </summary>
        [DllImport(Gdi32)] static extern int GetDeviceCaps(IntPtr hDC, DEVICE_CAPS index);
        /// <summary>
        /// bits may be zero to leave the pixels unset. The caller owns the bitmap.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreateBitmap(int width, int height, uint planes, uint bitsPerPixel, IntPtr bits);
        /// <summary>
        /// Making this from the memory DC of CreateCompatibleDC gives a monochrome bitmap, so it is
        /// made from a screen or window DC to get that device's color format.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);
        /// <summary>
        /// bits receives a pointer to pixel memory that belongs to the bitmap and is freed with it
        /// when the bitmap is deleted. The header-only form suits formats without a color table.
        /// </summary>
        [DllImport(Gdi32)] static extern IntPtr CreateDIBSection(IntPtr hDC, ref BITMAPINFOHEADER bmi, DIB_COLORS usage, out IntPtr bits, IntPtr hSection, uint offset);
        /// <summary>
        /// The BITMAPINFO form carries a color table after the header, for palettized formats.
        /// </summary>
        [DllImport(Gdi32)] public static extern IntPtr CreateDIBSection(IntPtr hDC, ref BITMAPINFO bmi, DIB_COLORS usage, out IntPtr bits, IntPtr hSection, uint offset);
        /// <summary>
        /// Each row is padded to a multiple of 4 bytes, and a negative height in the header asks
        /// for top-down rows. For example, a 24-bit bitmap 10 pixels wide takes 30 bytes per row,
        /// padded to 32, so 5 lines need 160 bytes. Called with a null array, it fills in only the
        /// header.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetDIBits")] static extern int GetDIBits_(IntPtr hDC, IntPtr hBitmap, int start, int lines, byte[] bits, ref BITMAPINFOHEADER bmi, DIB_COLORS usage);
        /// <summary>
        /// Uses the same row padding and header rules as GetDIBits_. The bitmap is not to be
        /// selected into a DC during the call.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "SetDIBits")] static extern int SetDIBits_(IntPtr hDC, IntPtr hBitmap, int start, int lines, byte[] bits, ref BITMAPINFOHEADER bmi, DIB_COLORS usage);
        /// <summary>
        /// Works only for a palettized DIB section selected into the DC, and returns the number of
        /// entries copied.
        /// </summary>
        [DllImport(Gdi32)] static extern int GetDIBColorTable(IntPtr hDC, uint start, uint entries, [Out] RGBQUAD[] colors);
        /// <summary>
        /// The ROP code decides how source and destination pixels combine. A plain copy just
        /// transfers the source.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "BitBlt", SetLastError = true)] static extern bool BitBlt_(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, ROP rop);
        /// <summary>
        /// The quality when shrinking follows the mode set by SetStretchBltMode.
        /// </summary>
        [DllImport(Gdi32, SetLastError = true)] static extern bool StretchBlt(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int widthSrc, int heightSrc, ROP rop);
        /// <summary>
        /// Returns the number of lines copied. A negative header height means top-down source rows.
        /// </summary>
        [DllImport(Gdi32)] static extern uint StretchDIBits(IntPtr hDC, int xDest, int yDest, int destWidth, int destHeight, int xSrc, int ySrc, int srcWidth, int srcHeight, IntPtr bits, ref BITMAPINFO bmi, DIB_COLORS usage, ROP rop);
        /// <summary>
        /// After the halftone mode is chosen, the brush origin has to be set again with
        /// SetBrushOrgEx.
        /// </summary>
        [DllImport(Gdi32)] static extern SBLT_MODE SetStretchBltMode(IntPtr hDC, SBLT_MODE mode);
        /// <summary>
        /// Returns CLR_INVALID for a point outside the clipping area.
        /// </summary>
        [DllImport(Gdi32)] static extern COLORREF GetPixel(IntPtr hDC, int x, int y);
        [DllImport(Gdi32)] static extern int SetPixel(IntPtr hDC, int x, int y, COLORREF color);
        /// <summary>
        /// Moves the current position without drawing and returns the old position.
        /// </summary>
        [DllImport(Gdi32)] static extern bool MoveToEx(IntPtr hDC, int x, int y, out POINT previous);
        /// <summary>
        /// Draws up to but not including the end point, and leaves the current position at the end
        /// point.
        /// </summary>
        [DllImport(Gdi32)] static extern bool LineTo(IntPtr hDC, int x, int y);
        /// <summary>
        /// count is the number of points. Polygon closes the shape by itself, while Polyline does
        /// not.
        /// </summary>
        [DllImport(Gdi32)] static extern bool Polyline(IntPtr hDC, POINT[] points, int count);
        [DllImport(Gdi32)] static extern bool Polygon(IntPtr hDC, POINT[] points, int count);
        /// <summary>
        /// The outline uses the current pen and the inside uses the current brush. The right and
        /// bottom edges are exclusive.
        /// </summary>
        [DllImport(Gdi32)] static extern bool Rectangle(IntPtr hDC, int left, int top, int right, int bottom);
        [DllImport(Gdi32)] static extern bool Ellipse(IntPtr hDC, int left, int top, int right, int bottom);
        [DllImport(Gdi32)] static extern bool RoundRect(IntPtr hDC, int left, int top, int right, int bottom, int width, int height);
        /// <summary>
        /// The IntPtr form lets zero be passed when the previous origin is not wanted.
        /// </summary>
        [DllImport(Gdi32)] static extern bool SetViewportOrgEx(IntPtr hDC, int x, int y, IntPtr previous);
        /// <summary>
        /// Returns the previous background color, which the caller can restore.
        /// </summary>
        [DllImport(Gdi32)] static extern COLORREF SetBkColor(IntPtr hDC, COLORREF color);
        [DllImport(Gdi32, EntryPoint = "GetBkColor")] static extern COLORREF GetBkColor_(IntPtr hDC);
        /// <summary>
        /// The opaque mode fills the gaps in text and styled lines with the background color;
        /// transparent mode leaves them unpainted.
        /// </summary>
        [DllImport(Gdi32)] static extern BkMode SetBkMode(IntPtr hDC, BkMode mode);
        [DllImport(Gdi32)] static extern BkMode GetBkMode(IntPtr hDC);
        /// <summary>
        /// Returns the previous text color.
        /// </summary>
        [DllImport(Gdi32)] static extern COLORREF SetTextColor(IntPtr hDC, COLORREF color);
        [DllImport(Gdi32, EntryPoint = "GetTextColor")] static extern COLORREF GetTextColor_(IntPtr hDC);
        /// <summary>
        /// The TA flags decide which point of the text box the drawing coordinates refer to, and
        /// whether the current position moves after drawing.
        /// </summary>
        [DllImport(Gdi32)] static extern TA SetTextAlign(IntPtr hDC, TA align);
        [DllImport(Gdi32)] static extern TA GetTextAlign(IntPtr hDC);
        /// <summary>
        /// Adds the extra spacing after each character in logical units.
        /// </summary>
        [DllImport(Gdi32)] static extern uint SetTextCharacterExtra(IntPtr hDC, int extra);
        [DllImport(Gdi32)] static extern int GetTextCharacterExtra(IntPtr hDC);
        /// <summary>
        /// Measures count characters in logical units using the selected font. Clipping is ignored,
        /// and the extra spacing set above is included.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode)] static extern bool GetTextExtentPoint32_(IntPtr hDC, string text, int count, out SIZE size);
        /// <summary>
        /// count includes the null. The return value counts the characters copied, or zero on
        /// failure.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetTextFaceW", CharSet = CharSet.Unicode)] static extern int GetTextFace(IntPtr hDC, int count, StringBuilder faceName);
        [DllImport(Gdi32, EntryPoint = "GetTextMetricsW", CharSet = CharSet.Unicode)] static extern bool GetTextMetrics(IntPtr hDC, out TEXTMETRIC metrics);
        /// <summary>
        /// With zero size and metrics this returns the size needed. It works only for outline fonts
        /// and returns zero for others.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetOutlineTextMetricsW")] static extern uint GetOutlineTextMetrics(IntPtr hDC, int size, IntPtr metrics);
        [DllImport(Gdi32, EntryPoint = "GetOutlineTextMetricsW")] static extern uint GetOutlineTextMetrics(IntPtr hDC, uint size, IntPtr metrics);
        /// <summary>
        /// The array needs last minus first plus one elements; for example, 'A' to 'Z' needs 26.
        /// This works only for outline fonts.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetCharABCWidthsW")] static extern bool GetCharABCWidths(IntPtr hDC, char first, char last, [Out] ABC[] widths);
        /// <summary>
        /// Uses the same element count as GetCharABCWidths, one width per character.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "GetCharWidth32W")] static extern bool GetCharWidth32(IntPtr hDC, char first, char last, [Out] int[] widths);
        /// <summary>
        /// Takes a pointer to a LOGFONT that the caller has laid out. The caller owns the font and
        /// deletes it with DeleteObject.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "CreateFontIndirectW")] static extern IntPtr CreateFontIndirect(IntPtr logFont);
        /// <summary>
        /// The callback runs only during the call, and a callback that returns zero stops the
        /// enumeration.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "EnumFontFamiliesW", CharSet = CharSet.Unicode)] static extern bool EnumFontFamilies(IntPtr hDC, string family, EnumFontFamProc proc, IntPtr lParam);
        /// <summary>
        /// Fonts are matched by the face name and character set in LOGFONT, and flags has to be
        /// zero.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "EnumFontFamiliesExW", CharSet = CharSet.Unicode)] static extern bool EnumFontFamiliesEx(IntPtr hDC, ref LOGFONT logFont, EnumFontFamExProc proc, IntPtr lParam, int flags);
        /// <summary>
        /// Removes one use of the file added earlier; the font stays available while other uses
        /// remain.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "RemoveFontResourceW", CharSet = CharSet.Unicode)] static extern bool RemoveFontResource_(string fileName);
        [DllImport(Gdi32, EntryPoint = "TranslateCharsetInfo")] static extern bool TranslateCharsetInfo_(ref uint src, out CHARSETINFO cs, TCI flags);
        /// <summary>
        /// Right-to-left layout mirrors the DC's horizontal coordinates. The previous layout is
        /// returned, or GDI_ERROR on failure.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "SetLayout")] static extern LAYOUT SetLayout_(IntPtr hDC, LAYOUT layout);
        [DllImport(Gdi32)] static extern LAYOUT GetLayout(IntPtr hDC);
        /// <summary>
        /// A print job runs StartDoc, then StartPage and EndPage for each page, then EndDoc, while
        /// AbortDoc cancels it; StartDoc returns the job id, or a value of zero or less on failure.
        /// </summary>
        [DllImport(Gdi32, EntryPoint = "StartDocW", CharSet = CharSet.Unicode)] static extern int StartDoc(IntPtr hDC, ref DOCINFO docInfo);
        [DllImport(Gdi32)] static extern int EndDoc(IntPtr hDC);
        [DllImport(Gdi32)] static extern int AbortDoc(IntPtr hDC);
        [DllImport(Gdi32)] static extern int StartPage(IntPtr hDC);
        [DllImport(Gdi32)] static extern int EndPage(IntPtr hDC);
        /// <summary>
        /// The system calls the delegate while the document prints, so it has to stay referenced
        /// until EndDoc or AbortDoc.
        /// </summary>
        [DllImport(Gdi32)] static extern int SetAbortProc(IntPtr hDC, AbortProc proc);
        /// <summary>
        /// With per-pixel alpha the source colors have to be premultiplied by alpha. The two
        /// rectangles may differ in size, which stretches the source.
        /// </summary>
        [DllImport(Msimg32)] static extern bool AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION blend);
        /// <summary>
        /// Each mesh entry indexes two vertices as rectangle corners, and mode chooses horizontal
        /// or vertical fill. TRIVERTEX colors use 16 bits per channel, so an 8-bit value is shifted
        /// left by 8; 0xFF becomes 0xFF00.
        /// </summary>
        [DllImport(Msimg32)] static extern bool GradientFill(IntPtr hDC, TRIVERTEX[] vertices, uint vertexCount, GRADIENT_RECT[] mesh, uint meshCount, uint mode);

        #endregion

        #region kernel32

        /// <summary>
        /// Closes kernel object handles such as files, events and threads, but not window, GDI or
        /// find handles.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] public static extern bool CloseHandle(IntPtr handle);
        /// <summary>
        /// Sets the calling thread's last error code directly.
        /// </summary>
        [DllImport(Kernel32)] public static extern void SetLastError(int errorCode);
        /// <summary>
        /// The native thread id, which is not the managed thread id; hooks and GUITHREADINFO take
        /// this one.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetCurrentThreadId")] static extern int GetCurrentThreadId_();
        /// <summary>
        /// Returns INVALID_HANDLE_VALUE, that is -1, on failure rather than zero. A zero security
        /// pointer gives default security and a handle that is not inherited.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr CreateFile_(string fileName, FILE_DESIRED_ACCESS access, FILE_SHARE share, IntPtr securityAttributes, FILE_CREATE_DISPOSITION disposition, FILE_FLAGS_AND_ATTRIBUTES flags, IntPtr template);
        /// <summary>
        /// Passes a security descriptor and inheritance flag to the system; the CreateFile wrappers
        /// that take no security attributes pass IntPtr.Zero instead.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr CreateFile_(string fileName, FILE_DESIRED_ACCESS access, FILE_SHARE share, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION disposition, FILE_FLAGS_AND_ATTRIBUTES flags, IntPtr template);
        /// <summary>
        /// For a synchronous handle, read holds the byte count; a true result with zero bytes read
        /// means end of file.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReadFile(IntPtr hFile, byte[] buffer, uint count, out uint read, IntPtr overlapped);
        /// <summary>
        /// For a handle opened for overlapped I/O, false with ERROR_IO_PENDING means the read has
        /// started, and GetOverlappedResult later gives the byte count.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReadFile(IntPtr hFile, byte[] buffer, uint count, out uint read, ref NativeOverlapped overlapped);
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReadFile(IntPtr hFile, IntPtr buffer, uint count, out uint read, ref NativeOverlapped overlapped);
        /// <summary>
        /// The completion routine runs only when the issuing thread enters an alertable wait, so a
        /// thread that never waits that way never sees it.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReadFileEx(IntPtr hFile, byte[] buffer, uint count, ref NativeOverlapped overlapped, FileIOCompletionRoutine completion);
        /// <summary>
        /// Returns once the bytes reach the system, which does not mean they are on disk;
        /// FlushFileBuffers below forces that.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool WriteFile(IntPtr hFile, byte[] buffer, uint count, out uint written, IntPtr overlapped);
        [DllImport(Kernel32, SetLastError = true)] static extern bool WriteFile(IntPtr hFile, byte[] buffer, uint count, out uint written, ref NativeOverlapped overlapped);
        /// <summary>
        /// The WriteFile_ forms use int counts instead of uint but call the same export.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "WriteFile", SetLastError = true)] static extern bool WriteFile_(IntPtr hFile, IntPtr buffer, int count, out int written, ref NativeOverlapped overlapped);
        [DllImport(Kernel32, EntryPoint = "WriteFile", SetLastError = true)] static extern bool WriteFile_(IntPtr hFile, byte[] buffer, int count, out int written, IntPtr overlapped);
        [DllImport(Kernel32, EntryPoint = "WriteFile", SetLastError = true)] static extern bool WriteFile_(IntPtr hFile, IntPtr buffer, int count, out int written, IntPtr overlapped);
        /// <summary>
        /// wait true blocks until the operation completes. With false, an unfinished operation
        /// gives false with ERROR_IO_INCOMPLETE.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetOverlappedResult(IntPtr hFile, ref NativeOverlapped overlapped, out uint transferred, bool wait);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetOverlappedResult(IntPtr hFile, IntPtr overlapped, out uint transferred, bool wait);
        /// <summary>
        /// CancelIo(SafeHandle) calls this and asserts a true result through MustEqual. It cancels
        /// only the I/O that the calling thread issued on the handle.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool CancelIo(IntPtr hFile);
        /// <summary>
        /// Internal so that the IntPtr and SafeHandle CancelIoEx wrappers can call it with values
        /// from GetHandleOrZero. A zero overlapped cancels every pending request on the handle,
        /// from any thread.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] internal static extern bool CancelIoEx(IntPtr hFile, IntPtr overlapped);
        /// <summary>
        /// The CancelIoEx overload that takes a ref NativeOverlapped calls this to cancel only the
        /// request that structure describes. False with ERROR_NOT_FOUND means no matching request
        /// was pending.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool CancelIoEx(IntPtr hFile, ref NativeOverlapped overlapped);
        /// <summary>
        /// Writes the system's buffered data for the file to the device before returning.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool FlushFileBuffers(IntPtr hFile);
        /// <summary>
        /// Moves end of file to the current file pointer, which truncates or extends the file.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetEndOfFile(IntPtr hFile);
        /// <summary>
        /// moveMethod 0, 1 and 2 mean from the start, the current position and the end, the same
        /// values as SeekOrigin's Begin, Current and End, so a SeekOrigin can be cast to it
        /// directly.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetFilePointerEx(IntPtr hFile, long distance, out long newPointer, uint moveMethod);
        /// <summary>
        /// Returns the low 32 bits and writes the high bits. 0xFFFFFFFF is both the failure marker
        /// and a valid low part, so the last error decides. For example, a 5 GiB file gives a high
        /// part of 1 and a low part of 0x40000000.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern uint GetFileSize(IntPtr hFile, ref uint fileSizeHigh);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetFileTime(IntPtr hFile, out FILETIME creation, out FILETIME lastAccess, out FILETIME lastWrite);
        /// <summary>
        /// The pointer parameters let zero leave a time unchanged.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetFileTime(IntPtr hFile, IntPtr creation, IntPtr lastAccess, IntPtr lastWrite);
        /// <summary>
        /// Returns INVALID_FILE_ATTRIBUTES, with all bits set, when the file cannot be read, and
        /// the last error gives the reason.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)] static extern FILE_ATTRIBUTE GetFileAttributes_(string fileName);
        [DllImport(Kernel32, EntryPoint = "GetFileAttributesExW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS level, out WIN32_FILE_ATTRIBUTE_DATA data);
        /// <summary>
        /// Returns INVALID_HANDLE_VALUE (-1) on failure, not zero. The handle is closed with
        /// FindClose, not CloseHandle.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr FindFirstFile_(string fileName, out WIN32_FIND_DATA findData);
        /// <summary>
        /// False with ERROR_NO_MORE_FILES ends the walk normally.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "FindNextFileW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool FindNextFile(IntPtr hFind, out WIN32_FIND_DATA findData);
        [DllImport(Kernel32, SetLastError = true)] public static extern bool FindClose(IntPtr hFind);
        /// <summary>
        /// If the buffer is too small, this returns the size needed including the null. Otherwise
        /// it returns the length copied without the null, and zero on failure.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetLongPathNameW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int GetLongPathName(string shortPath, StringBuilder longPath, int bufferSize);
        /// <summary>
        /// unique zero makes the system create an empty file so the name is guaranteed unique. The
        /// builder needs room for a full path.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetTempFileNameW", CharSet = CharSet.Unicode, SetLastError = true)] static extern uint GetTempFileName(string path, string prefix, int unique, StringBuilder tempFileName);
        [DllImport(Kernel32, EntryPoint = "GetSystemDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)] static extern uint GetSystemDirectory(StringBuilder buffer, int size);
        /// <summary>
        /// size gives the buffer capacity in characters on input and the name length without the
        /// null on output.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetComputerNameW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetComputerName(StringBuilder buffer, ref int size);
        /// <summary>
        /// Fills SYSTEM_INFO with processor and memory-layout details and cannot fail.
        /// </summary>
        [DllImport(Kernel32)] static extern void GetSystemInfo(out SYSTEM_INFO info);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetSystemPowerStatus(ref SYSTEM_POWER_STATUS status);
        /// <summary>
        /// The length field of MEMORYSTATUSEX has to be set before the call.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX buffer);
        /// <summary>
        /// All four TryDeviceIoControl overloads call this with a null overlapped array, which
        /// passes a null pointer. As SafeHandles, the device and buffers are kept referenced by the
        /// marshaller for the duration of the call. bytesReturned counts the bytes written to the
        /// output buffer.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool DeviceIoControl(SafeHandle hDevice, IOCTL controlCode, SafeHandle inBuffer, int inSize, SafeHandle outBuffer, int outSize, out int bytesReturned, [In, Out] Threading.NativeOverlapped[] overlapped);
        /// <summary>
        /// If an event with that name already exists, its handle is returned, the last error is
        /// ERROR_ALREADY_EXISTS and initialState is ignored.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateEventW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name);
        [DllImport(Kernel32, EntryPoint = "CreateEventW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr CreateEvent_(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, string name);
        /// <summary>
        /// Returns zero when no event with that name exists.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "OpenEventW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr OpenEvent_(EVENT_ACCESS access, bool inherit, string name);
        [DllImport(Kernel32, EntryPoint = "SetEvent", SetLastError = true)] static extern bool SetEvent_(IntPtr hEvent);
        [DllImport(Kernel32, EntryPoint = "ResetEvent", SetLastError = true)] static extern bool ResetEvent_(IntPtr hEvent);
        /// <summary>
        /// Releases only the threads waiting at that instant and then resets, so a thread that
        /// starts waiting a moment later misses it.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "PulseEvent", SetLastError = true)] static extern bool PulseEvent_(IntPtr hEvent);
        /// <summary>
        /// Like events, a name that already exists returns the existing mutex with
        /// ERROR_ALREADY_EXISTS.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateMutexW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr CreateMutex(IntPtr attributes, bool initialOwner, string name);
        /// <summary>
        /// Only the owning thread can release the mutex, and each wait that acquired it needs one
        /// release.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReleaseMutex(IntPtr hMutex);
        /// <summary>
        /// initialCount has to lie between zero and maximumCount, and maximumCount has to be above
        /// zero.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "CreateSemaphoreW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr CreateSemaphore_(IntPtr attributes, int initialCount, int maximumCount, string name);
        [DllImport(Kernel32, EntryPoint = "OpenSemaphoreW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr OpenSemaphore_(SEMAPHORE_ACCESS access, bool inherit, string name);
        /// <summary>
        /// Fails without changing the count if the release would take it above the maximum; the
        /// count before the release comes back through previousCount.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ReleaseSemaphore(IntPtr hSemaphore, int releaseCount, out int previousCount);
        /// <summary>
        /// -1 milliseconds waits forever. The result tells signaled, abandoned, timeout or failed.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern WAIT WaitForSingleObject(IntPtr handle, int milliseconds);
        /// <summary>
        /// count is at most 64. When waitAll is false, the index of the signaled handle is added to
        /// the base success value.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern WAIT WaitForMultipleObjects(int count, IntPtr[] handles, bool waitAll, int milliseconds);
        [DllImport(Kernel32, SetLastError = true)] static extern WAIT WaitForMultipleObjects(int count, IntPtr handles, bool waitAll, int milliseconds);
        /// <summary>
        /// Movable memory has to be locked to get a pointer.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GlobalAlloc", SetLastError = true)] static extern IntPtr GlobalAlloc_(GMEM flags, IntPtr bytes);
        /// <summary>
        /// Each lock increments a lock count, and GlobalUnlock decrements it; the memory stays
        /// fixed while the count is above zero.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GlobalLock", SetLastError = true)] static extern IntPtr GlobalLock_(IntPtr hMem);
        [DllImport(Kernel32, SetLastError = true)] public static extern bool GlobalUnlock(IntPtr hMem);
        [DllImport(Kernel32, SetLastError = true)] public static extern IntPtr GlobalFree(IntPtr hMem);
        [DllImport(Kernel32, EntryPoint = "LocalAlloc", SetLastError = true)] static extern IntPtr LocalAlloc_(LMEM flags, IntPtr bytes);
        /// <summary>
        /// Whole pages are reserved or committed; for example, with 4096-byte pages a 5000-byte
        /// request commits two pages, 8192 bytes.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern IntPtr VirtualAlloc(IntPtr address, int size, MEM type, PAGE protect);
        /// <summary>
        /// Changes protection on every page the range touches and writes the old protection through
        /// oldProtect.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool VirtualProtect(IntPtr address, int size, int newProtect, out int oldProtect);
        /// <summary>
        /// Describes the region of pages with the same state that contains address, and returns the
        /// bytes written, zero on failure.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern uint VirtualQuery(IntPtr address, ref MEMORY_BASIC_INFORMATION buffer, uint length);
        /// <summary>
        /// length is pointer-sized, so it matches the native size type in both 32- and 64-bit
        /// processes.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "RtlZeroMemory")] static extern void ZeroMemory(IntPtr destination, IntPtr length);
        /// <summary>
        /// Each successful load raises the module's reference count, so each one needs a matching
        /// FreeLibrary_.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr LoadLibrary_(string fileName);
        /// <summary>
        /// The flags change how the module is loaded; loaded as a data file, its handle cannot be
        /// used for GetProcAddress_.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "LoadLibraryExW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr LoadLibraryEx_(string fileName, IntPtr hFile, LoadLibraryExFlags flags);
        [DllImport(Kernel32, EntryPoint = "FreeLibrary", SetLastError = true)] internal static extern bool FreeLibrary_(IntPtr hModule);
        /// <summary>
        /// Frees the module and ends the calling thread in one call, so it never returns.
        /// </summary>
        [DllImport(Kernel32)] static extern void FreeLibraryAndExitThread(IntPtr hModule, uint exitCode);
        /// <summary>
        /// Stops thread attach and detach notifications to the module's entry point.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "DisableThreadLibraryCalls", SetLastError = true)] static extern bool DisableThreadLibraryCalls_(IntPtr hModule);
        /// <summary>
        /// Does not raise the reference count, so the handle is not freed. A null name gives the
        /// module of the process executable.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr GetModuleHandle_(string moduleName);
        /// <summary>
        /// size is in characters. When the path is truncated the result equals size.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetModuleFileNameW", SetLastError = true)] static extern int GetModuleFileName(IntPtr hModule, IntPtr fileName, int size);
        /// <summary>
        /// Export names are ANSI strings and there is no wide version of this function, hence
        /// CharSet.Ansi.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)] static extern IntPtr GetProcAddress_(IntPtr hModule, string procName);
        /// <summary>
        /// access is a bit mask of process rights; the handle is closed with CloseHandle.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "OpenProcess", SetLastError = true)] static extern IntPtr OpenProcess_(int access, bool inherit, int processId);
        [DllImport(Kernel32, EntryPoint = "TerminateProcess", SetLastError = true)] static extern bool TerminateProcess_(IntPtr hProcess, int exitCode);
        [DllImport(Kernel32, EntryPoint = "GetExitCodeThread", SetLastError = true)] static extern bool GetExitCodeThread_(IntPtr hThread, out int exitCode);
        [DllImport(Kernel32, EntryPoint = "GetThreadPriority", SetLastError = true)] static extern int GetThreadPriority_(IntPtr hThread);
        [DllImport(Kernel32, EntryPoint = "SetThreadPriority", SetLastError = true)] static extern bool SetThreadPriority_(IntPtr hThread, int priority);
        [DllImport(Kernel32, EntryPoint = "GetThreadTimes", SetLastError = true)] static extern bool GetThreadTimes_(IntPtr hThread, out FILETIME creation, out FILETIME exit, out FILETIME kernel, out FILETIME user);
        /// <summary>
        /// Returns the previous suspend count, or -1 on failure. The thread runs only once the
        /// count is back to zero, so two suspends need two resumes.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "ResumeThread", SetLastError = true)] static extern int ResumeThread_(IntPtr hThread);
        [DllImport(Kernel32, EntryPoint = "SuspendThread", SetLastError = true)] static extern int SuspendThread_(IntPtr hThread);
        [DllImport(Kernel32, EntryPoint = "TerminateThread", SetLastError = true)] static extern bool TerminateThread_(IntPtr hThread, uint exitCode);
        /// <summary>
        /// Returns TLS_OUT_OF_INDEXES, with all bits set, when no index is left.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "TlsAlloc", SetLastError = true)] static extern uint TlsAlloc_();
        [DllImport(Kernel32, EntryPoint = "TlsFree", SetLastError = true)] static extern bool TlsFree_(uint index);
        /// <summary>
        /// Returns zero both for a stored zero and on failure, so the last error tells them apart.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "TlsGetValue", SetLastError = true)] static extern IntPtr TlsGetValue_(uint index);
        [DllImport(Kernel32, EntryPoint = "TlsSetValue", SetLastError = true)] static extern bool TlsSetValue_(uint index, IntPtr value);
        /// <summary>
        /// Fills the structure with the local time; GetSystemTime below gives UTC.
        /// </summary>
        [DllImport(Kernel32)] static extern void GetLocalTime(out SYSTEMTIME time);
        [DllImport(Kernel32)] static extern void GetSystemTime(out SYSTEMTIME time);
        /// <summary>
        /// Needs the system-time privilege; without it the call fails.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetLocalTime(ref SYSTEMTIME time);
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetSystemTime(ref SYSTEMTIME time);
        /// <summary>
        /// The result tells whether standard or daylight time is in effect, or is an invalid value
        /// on failure.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetTimeZoneInformation", CharSet = CharSet.Unicode, SetLastError = true)] static extern TIME_ZONE_ID GetTimeZoneInformation_(out TIME_ZONE_INFORMATION info);
        [DllImport(Kernel32, EntryPoint = "SetTimeZoneInformation", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool SetTimeZoneInformation_(ref TIME_ZONE_INFORMATION info);
        [DllImport(Kernel32, EntryPoint = "GetDynamicTimeZoneInformation", CharSet = CharSet.Unicode, SetLastError = true)] static extern TIME_ZONE_ID GetDynamicTimeZoneInformation_(out DYNAMIC_TIME_ZONE_INFORMATION info);
        [DllImport(Kernel32, EntryPoint = "SetDynamicTimeZoneInformation", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool SetDynamicTimeZoneInformation_(ref DYNAMIC_TIME_ZONE_INFORMATION info);
        /// <summary>
        /// With size zero this returns the size needed in characters, including the null.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "GetLocaleInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int GetLocaleInfo(int locale, LOCALE type, StringBuilder data, int size);
        [DllImport(Kernel32, EntryPoint = "SetLocaleInfoW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool SetLocaleInfo_(int locale, LOCALE type, string data);
        /// <summary>
        /// The flags decide whether the locale only has to be supported or also installed.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "IsValidLocale")] static extern bool IsValidLocale_(int locale, LCIDF flags);
        [DllImport(Kernel32, EntryPoint = "IsDBCSLeadByte")] static extern bool IsDBCSLeadByte_(byte testChar);
        /// <summary>
        /// The code page is given explicitly, not taken from the system's ANSI code page.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "IsDBCSLeadByteEx")] static extern bool IsDBCSLeadByteEx_(uint codePage, byte testChar);
        /// <summary>
        /// A multiByteCount of -1 treats the input as null-terminated, and a wideCharCount of zero
        /// returns the size needed.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern int MultiByteToWideChar(CP codePage, WideCharToMultiByteConversionType flags, byte[] multiByte, int multiByteCount, [Out] StringBuilder wideChar, int wideCharCount);
        /// <summary>
        /// With multiByteCount zero this returns the bytes needed. defaultChar and usedDefaultChar
        /// may be zero when not needed.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern int WideCharToMultiByte(CP codePage, WideCharToMultiByteConversionType flags, [MarshalAs(UnmanagedType.LPWStr)] string wideChar, int wideCharCount, [Out] byte[] multiByte, int multiByteCount, IntPtr defaultChar, IntPtr usedDefaultChar);
        /// <summary>
        /// Builds the condition mask one field at a time, each result passed into the next call.
        /// The final mask goes to VerifyVersionInfo with the same type bits.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern ulong VerSetConditionMask(ulong conditionMask, VER typeMask, VER_CONDITION condition);
        /// <summary>
        /// False with ERROR_OLD_WIN_VERSION means the version test did not hold, not that the call
        /// failed.
        /// </summary>
        [DllImport(Kernel32, EntryPoint = "VerifyVersionInfoW", SetLastError = true)] static extern bool VerifyVersionInfo(ref OSVERSIONINFOEX versionInfo, VER typeMask, ulong conditionMask);
        /// <summary>
        /// size is in characters. The arguments pointer can be zero when the message has no
        /// inserts.
        /// </summary>
        [DllImport(Kernel32, CharSet = CharSet.Unicode, SetLastError = true)] static extern int FormatMessage(FORMAT_MESSAGE flags, IntPtr source, int messageId, int languageId, StringBuilder buffer, int size, IntPtr arguments);
        /// <summary>
        /// GetCommState is usually read first so only the fields that need changing are altered
        /// before this.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetCommState(IntPtr hFile, ref DCB dcb);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetCommState(IntPtr hFile, ref DCB dcb);
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetCommMask(IntPtr hFile, EV mask);
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetCommBreak(IntPtr hFile);
        [DllImport(Kernel32, SetLastError = true)] static extern bool ClearCommBreak(IntPtr hFile);
        [DllImport(Kernel32, SetLastError = true)] static extern bool SetCommTimeouts(IntPtr hFile, ref COMMTIMEOUTS timeouts);
        /// <summary>
        /// Clears the error condition that blocks further I/O on the port and reports which errors
        /// happened; the IntPtr form skips the status.
        /// </summary>
        [DllImport(Kernel32, SetLastError = true)] static extern bool ClearCommError(IntPtr hFile, ref CE errors, IntPtr stat);
        [DllImport(Kernel32, SetLastError = true)] static extern bool ClearCommError(IntPtr hFile, ref CE errors, ref COMSTAT stat);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetCommModemStatus(IntPtr hFile, out MS modemStat);
        [DllImport(Kernel32, SetLastError = true)] static extern bool GetCommProperties(IntPtr hFile, ref COMMPROP commProp);
        /// <summary>
        /// Returns an NTSTATUS where zero means success. It reports the version without the
        /// compatibility shims that can alter other version calls.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "RtlGetVersion")] static extern int RtlGetVersion_(out RTL_OSVERSIONINFOEX versionInfo);
        [DllImport("ntdll.dll", EntryPoint = "RtlVerifyVersionInfo")] static extern NTSTATUS RtlVerifyVersionInfo_(ref RTL_OSVERSIONINFOEX versionInfo, VER typeMask, ulong conditionMask);
        /// <summary>
        /// The version argument picks which set of platform roles the result may contain.
        /// </summary>
        [DllImport("powrprof.dll")] static extern POWER_PLATFORM_ROLE PowerDeterminePlatformRoleEx(POWER_PLATFORM_ROLE_VERSION version);
        /// <summary>
        /// The input context is released after use with ImmReleaseContext.
        /// </summary>
        [DllImport("imm32.dll", EntryPoint = "ImmGetContext")] static extern IntPtr ImmGetContext_(IntPtr hWnd);
        /// <summary>
        /// Cdecl matches the C runtime's caller-cleans convention. The two regions must not
        /// overlap.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr memcpy(IntPtr destination, IntPtr source, int count);

        #endregion

        #region advapi32 (registry)

        /// <summary>
        /// Registry functions return an error code directly instead of setting the last error,
        /// which is why no SetLastError appears here; zero means success.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegOpenKeyExW", CharSet = CharSet.Unicode)] static extern ERROR RegOpenKeyEx(IntPtr hKey, string subKey, REG_OPTION options, REGSAM desired, out IntPtr result);
        /// <summary>
        /// Opens a predefined key on another machine, or on the local one when the name is null.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegConnectRegistryW", CharSet = CharSet.Unicode)] static extern ERROR RegConnectRegistry(string lpMachineName, IntPtr hKey, out IntPtr phkResult);
        /// <summary>
        /// The disposition reports whether the key was created or already existed.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegCreateKeyExW", CharSet = CharSet.Unicode)]
        static extern ERROR RegCreateKeyEx(IntPtr hKey, string lpSubKey, int Reserved, string lpClass, REG_OPTION dwOptions, REGSAM samDesired, ref SECURITY_ATTRIBUTES lpSecurityAttributes, out IntPtr phkResult, out REG lpdwDisposition);
        /// <summary>
        /// Fails on a key that still has subkeys.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegDeleteKeyW", CharSet = CharSet.Unicode)] static extern ERROR RegDeleteKey(IntPtr hKey, string lpSubKey);
        /// <summary>
        /// samDesired chooses the 32- or 64-bit registry view, and Reserved has to be zero.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegDeleteKeyExW", CharSet = CharSet.Unicode)] static extern ERROR RegDeleteKeyEx(IntPtr hKey, string lpSubKey, REGSAM samDesired, int Reserved);
        [DllImport(Advapi32, EntryPoint = "RegDeleteValueW", CharSet = CharSet.Unicode)] static extern ERROR RegDeleteValue(IntPtr hKey, string valueName);
        [DllImport(Advapi32)] static extern ERROR RegFlushKey(IntPtr hKey);
        /// <summary>
        /// lpcbName gives the capacity in characters on input and the length without the null on
        /// output, so it is reset before each call. The index counts up from zero until
        /// ERROR_NO_MORE_ITEMS.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegEnumKeyExW", CharSet = CharSet.Unicode)]
        static extern ERROR RegEnumKeyEx(IntPtr hKey, uint dwIndex, StringBuilder lpName, ref uint lpcbName, IntPtr lpReserved, StringBuilder lpClass, ref uint lpcbClass, out FILETIME lpftLastWriteTime);
        /// <summary>
        /// Same index loop and in-out length rule as RegEnumKeyEx; data sizes are in bytes.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegEnumValueW", CharSet = CharSet.Unicode)]
        static extern ERROR RegEnumValue(IntPtr hKey, uint dwIndex, StringBuilder lpValueName, ref uint lpcbValueName, IntPtr lpReserved, out RegistryValueKind lpType, byte[] lpData, out uint lpcbData);
        /// <summary>
        /// The maximum lengths exclude the null, so name buffers need one more character.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegQueryInfoKeyW", CharSet = CharSet.Unicode)]
        static extern ERROR RegQueryInfoKey(IntPtr hKey, StringBuilder lpClass, ref uint lpcClass, IntPtr lpReserved, out uint lpcSubKeys, out uint lpcMaxSubKeyLen, out uint lpcMaxClassLen, out uint lpcValues, out uint lpcMaxValueNameLen, out uint lpcMaxValueLen, out uint lpcbSecurityDescriptor, out FILETIME lpftLastWriteTime);
        /// <summary>
        /// A null data array returns the size in bytes, and too small a buffer gives
        /// ERROR_MORE_DATA. Strings count two bytes per character plus the null; "abc" as a string
        /// value takes 8 bytes.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)] static extern ERROR RegQueryValueEx(IntPtr hKey, string valueName, IntPtr reserved, out RegistryValueKind type, byte[] data, ref uint size);
        /// <summary>
        /// size is in bytes and includes the null for string values.
        /// </summary>
        [DllImport(Advapi32, EntryPoint = "RegSetValueExW", CharSet = CharSet.Unicode)] static extern ERROR RegSetValueEx(IntPtr hKey, string valueName, int reserved, RegistryValueKind type, byte[] data, int size);
        /// <summary>
        /// With asynchronous true, hEvent is signaled later and the call returns at once. The
        /// notice fires once, so it is registered again after each signal.
        /// </summary>
        [DllImport(Advapi32)] static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool watchSubtree, REG_NOTIFY_CHANGE filter, IntPtr hEvent, bool asynchronous);

        #endregion

        #region winspool, comdlg32

        /// <summary>
        /// The defaults give the data type, DEVMODE and access wanted.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool OpenPrinter(string printerName, out IntPtr hPrinter, ref PRINTER_DEFAULTS defaults);
        [DllImport(Winspool, SetLastError = true)] static extern bool ResetPrinter(IntPtr hPrinter, ref PRINTER_DEFAULTS defaults);
        /// <summary>
        /// Called with size 0 first, it fails with ERROR_INSUFFICIENT_BUFFER and sets needed; the
        /// second call uses a buffer that large. The level picks the PRINTER_INFO layout.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "GetPrinterW", SetLastError = true)] static extern bool GetPrinter(SafeHandle hPrinter, PRINTER_INFO_LEVEL level, SafeHandle buffer, int size, out int needed);
        /// <summary>
        /// The command argument pauses, resumes or purges the printer instead of changing data, and
        /// buffer can be zero in that case.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "SetPrinterW", SetLastError = true)] static extern bool SetPrinter(IntPtr hPrinter, PRINTER_INFO_LEVEL level, IntPtr buffer, PRINTER_CONTROL command);
        [DllImport(Winspool, SetLastError = true)] static extern bool DeletePrinter(IntPtr hPrinter);
        [DllImport(Winspool, SetLastError = true)] static extern bool AbortPrinter(IntPtr hPrinter);
        /// <summary>
        /// Returns an error code directly rather than setting the last error.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "DeletePrinterDataW", CharSet = CharSet.Unicode)] static extern ERROR DeletePrinterData(IntPtr hPrinter, string valueName);
        [DllImport(Winspool, EntryPoint = "DeletePrinterDataExW", CharSet = CharSet.Unicode)] static extern ERROR DeletePrinterDataEx(IntPtr hPrinter, string keyName, string valueName);
        [DllImport(Winspool, EntryPoint = "DeletePrinterKeyW", CharSet = CharSet.Unicode)] static extern ERROR DeletePrinterKey(IntPtr hPrinter, string keyName);
        /// <summary>
        /// The level must match the structure: 1 for FORM_INFO_1, 2 for FORM_INFO_2.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "AddFormW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool AddForm(SafeHandle hPrinter, FORM_INFO_LEVEL level, ref FORM_INFO_1 form);
        [DllImport(Winspool, EntryPoint = "AddFormW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool AddForm(SafeHandle hPrinter, FORM_INFO_LEVEL level, ref FORM_INFO_2 form);
        [DllImport(Winspool, EntryPoint = "DeleteFormW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool DeleteForm(IntPtr hPrinter, string formName);
        /// <summary>
        /// Same two-call size pattern as GetPrinter.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "GetFormW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetForm(IntPtr hPrinter, string formName, int level, IntPtr form, int size, out int needed);
        /// <summary>
        /// needed gives the buffer size and returned the number of forms filled.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "EnumFormsW", SetLastError = true)] static extern bool EnumForms(IntPtr hPrinter, FORM_INFO_LEVEL level, IntPtr forms, int size, ref int needed, ref int returned);
        /// <summary>
        /// Gives the path of a spool file and a job id to write to.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "AddJobW", SetLastError = true)] static extern bool AddJob(IntPtr hPrinter, JOB_INFO_LEVEL level, IntPtr data, int size, out int needed);
        [DllImport(Winspool, EntryPoint = "GetJobW", SetLastError = true)] static extern bool GetJob(IntPtr hPrinter, uint jobId, int level, IntPtr job, int size, out int needed);
        /// <summary>
        /// Lists up to noJobs jobs starting at firstJob, with the same two-call size pattern.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "EnumJobsW", SetLastError = true)] static extern bool EnumJobs(IntPtr hPrinter, int firstJob, int noJobs, JOB_INFO_LEVEL level, IntPtr jobs, int size, out int needed, out int returned);
        /// <summary>
        /// Raw printing runs StartDocPrinter, StartPagePrinter, WritePrinter as often as needed,
        /// EndPagePrinter and EndDocPrinter, in that order.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool StartDocPrinter(IntPtr hPrinter, int level, ref DOC_INFO_1 docInfo);
        [DllImport(Winspool, SetLastError = true)] static extern bool EndDocPrinter(IntPtr hPrinter);
        [DllImport(Winspool, SetLastError = true)] static extern bool StartPagePrinter(IntPtr hPrinter);
        [DllImport(Winspool, SetLastError = true)] static extern bool EndPagePrinter(IntPtr hPrinter);
        /// <summary>
        /// written can be less than count, so the caller loops until every byte is sent.
        /// </summary>
        [DllImport(Winspool, SetLastError = true)] static extern bool WritePrinter(IntPtr hPrinter, IntPtr buffer, int count, out int written);
        [DllImport(Winspool, SetLastError = true)] static extern bool ReadPrinter(IntPtr hPrinter, IntPtr buffer, int count, out int read);
        [DllImport(Winspool, SetLastError = true)] static extern bool FlushPrinter(IntPtr hPrinter, IntPtr buffer, int count, out int written, int sleep);
        /// <summary>
        /// The spool file handle is committed with CommitSpoolData and closed with
        /// CloseSpoolFileHandle below.
        /// </summary>
        [DllImport(Winspool, SetLastError = true)] static extern IntPtr GetSpoolFileHandle(IntPtr hPrinter);
        [DllImport(Winspool, SetLastError = true)] static extern IntPtr CommitSpoolData(IntPtr hPrinter, IntPtr hSpoolFile, uint size);
        [DllImport(Winspool, SetLastError = true)] static extern bool CloseSpoolFileHandle(IntPtr hPrinter, IntPtr hSpoolFile);
        [DllImport(Winspool)] static extern int DocumentEvent(IntPtr hPrinter, IntPtr hdc, DOCUMENTEVENT escape, uint inSize, IntPtr inData, uint outSize, IntPtr outData);
        /// <summary>
        /// With mode zero this returns the size of the full DEVMODE, which includes private driver
        /// bytes and is larger than the public structure, so output buffers need that size.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "DocumentPropertiesW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);
        [DllImport(Winspool, EntryPoint = "DocumentPropertiesW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, DM_MODE mode);
        /// <summary>
        /// With zero output this returns the number of items, which sizes the buffer for a second
        /// call.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "DeviceCapabilitiesW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int DeviceCapabilities(string device, string port, DC capability, IntPtr output, ref DEVMODE devMode);
        [DllImport(Winspool, EntryPoint = "DeviceCapabilitiesW", CharSet = CharSet.Unicode, SetLastError = true)] static extern int DeviceCapabilities(string device, string port, DC capability, IntPtr output, IntPtr devMode);
        /// <summary>
        /// size is in characters including the null; if too small, the call fails and size gives
        /// what is needed.
        /// </summary>
        [DllImport(Winspool, EntryPoint = "GetDefaultPrinterW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool GetDefaultPrinter(StringBuilder buffer, ref int size);
        [DllImport(Winspool, EntryPoint = "SetDefaultPrinterW", CharSet = CharSet.Unicode, SetLastError = true)] static extern bool SetDefaultPrinter_(string printerName);
        [DllImport(Winspool)] static extern bool IsValidDevmode(ref DEVMODE devMode, int size);
        /// <summary>
        /// The two overloads take PRINTDLG or PRINTDLGX86, and the structure's size field has to
        /// match the one passed.
        /// </summary>
        [DllImport("comdlg32.dll", EntryPoint = "PrintDlgW", CharSet = CharSet.Unicode)] static extern bool PrintDlg(ref PRINTDLG pd);
        [DllImport("comdlg32.dll", EntryPoint = "PrintDlgW", CharSet = CharSet.Unicode)] static extern bool PrintDlg(ref PRINTDLGX86 pd);

        #endregion

        #region ole32, urlmon, comctl32

        /// <summary>
        /// Returns an HRESULT, and COM has to be initialized on the calling thread.
        /// </summary>
        [DllImport(Ole32)] static extern uint CoCreateInstance(ref Guid clsid, IntPtr outer, CLSCTX context, ref Guid iid, [MarshalAs(UnmanagedType.Interface)] out object result);
        [DllImport(Ole32)] static extern int CreateBindCtx(int reserved, out IBindCtx bindCtx);
        /// <summary>
        /// MarshalAs LPStruct on a Guid passes a pointer to a copy, so callers pass the Guid by
        /// value. The result is a raw interface pointer, and the caller owns one reference on it.
        /// </summary>
        [DllImport(Ole32)] public static extern int CoCreateInstance([MarshalAs(UnmanagedType.LPStruct)] Guid clsid, IntPtr outer, CLSCTX context, [MarshalAs(UnmanagedType.LPStruct)] Guid iid, out IntPtr result);
        /// <summary>
        /// pchEaten reports how many characters of the name were parsed.
        /// </summary>
        [DllImport(Ole32)] public static extern int MkParseDisplayName(IBindCtx pbc, [MarshalAs(UnmanagedType.LPWStr)] string szUserName, ref int pchEaten, out IMoniker ppmk);
        /// <summary>
        /// COM allocates the returned string, and the marshaller copies it and frees it with
        /// CoTaskMemFree.
        /// </summary>
        [DllImport(Ole32)] static extern uint ProgIDFromCLSID(ref Guid clsid, [MarshalAs(UnmanagedType.LPWStr)] out string progId);
        [DllImport(Ole32, EntryPoint = "CoTaskMemFree")] static extern void _CoTaskMemFree(IntPtr pv);
        /// <summary>
        /// mimeOut is allocated by the system and has to be freed with CoTaskMemFree after reading,
        /// which _CoTaskMemFree provides.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Unicode)] static extern ERROR FindMimeFromData(int pBC, [MarshalAs(UnmanagedType.LPWStr)] string url, IntPtr buffer, int size, [MarshalAs(UnmanagedType.LPWStr)] string proposedMime, FMFD flags, out IntPtr mimeOut, int reserved);
        [DllImport("urlmon.dll", CharSet = CharSet.Unicode)] static extern ERROR FindMediaTypeClass(int pBC, string type, ref Guid clsid, int reserved);
        [DllImport("urlmon.dll", CharSet = CharSet.Unicode)] static extern ERROR GetClassFileOrMime(int pBC, string fileName, byte[] buffer, int size, string mime, int reserved, ref Guid clsid);
        /// <summary>
        /// Returns the index of the first new image, or -1. The bitmaps are copied, so the caller
        /// still deletes its own.
        /// </summary>
        [DllImport(Comctl32)] public static extern int ImageList_Add(IntPtr himl, IntPtr hbmImage, IntPtr hbmMask);
        /// <summary>
        /// An index of -1 appends the icon. The icon is copied.
        /// </summary>
        [DllImport(Comctl32)] static extern int ImageList_ReplaceIcon(IntPtr himl, int i, IntPtr hicon);
        /// <summary>
        /// An index of -1 removes every image.
        /// </summary>
        [DllImport(Comctl32)] static extern bool ImageList_Remove(IntPtr himl, int i);
        /// <summary>
        /// The caller owns the returned icon and destroys it.
        /// </summary>
        [DllImport(Comctl32)] static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);
        [DllImport(Comctl32, EntryPoint = "ImageList_LoadImageW", CharSet = CharSet.Unicode)] static extern IntPtr ImageList_LoadImage(IntPtr hi, string bmp, int cx, int grow, COLORREF mask, IMAGE type, int flags);
        /// <summary>
        /// The ILD style sets transparency and blending; the DrawEx form can also take explicit
        /// background and foreground colors.
        /// </summary>
        [DllImport(Comctl32)] static extern bool ImageList_Draw(IntPtr himl, int i, IntPtr hdcDst, int x, int y, ILD style);
        [DllImport(Comctl32)] static extern bool ImageList_DrawEx(IntPtr himl, int i, IntPtr hdcDst, int x, int y, int dx, int dy, COLORREF bk, COLORREF fg, ILD style);

        #endregion

        #region bthprops, ws2_32

        /// <summary>
        /// Returns a find handle or zero. Each radio handle returned is closed with CloseHandle,
        /// and the size field of the params has to be set.
        /// </summary>
        [DllImport(Bthprops, SetLastError = true)] static extern IntPtr BluetoothFindFirstRadio(ref BLUETOOTH_FIND_RADIO_PARAMS parameters, ref IntPtr hRadio);
        [DllImport(Bthprops, SetLastError = true)] static extern bool BluetoothFindNextRadio(IntPtr hFind, ref IntPtr hRadio);
        [DllImport(Bthprops, SetLastError = true)] public static extern bool BluetoothFindRadioClose(IntPtr hFind);
        /// <summary>
        /// Returns an error code, and the size field of the info structure has to be set first.
        /// </summary>
        [DllImport(Bthprops)] static extern int BluetoothGetRadioInfo(IntPtr hRadio, ref BLUETOOTH_RADIO_INFO radioInfo);
        /// <summary>
        /// The address in the device info is filled in before the call to name the device.
        /// </summary>
        [DllImport(Bthprops)] static extern int BluetoothGetDeviceInfo(IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo);
        [DllImport(Bthprops)] static extern bool BluetoothIsConnectable(IntPtr hRadio);
        [DllImport(Bthprops)] static extern bool BluetoothIsDiscoverable(IntPtr hRadio);
        [DllImport(Bthprops)] static extern bool BluetoothEnableDiscovery(IntPtr hRadio, bool enabled);
        [DllImport(Bthprops)] static extern bool BluetoothEnableIncomingConnections(IntPtr hRadio, bool enabled);
        /// <summary>
        /// Returns an error code directly.
        /// </summary>
        [DllImport(Bthprops, EntryPoint = "BluetoothRemoveDevice")] static extern ERROR BluetoothRemoveDevice_(ref BT_ADDR address);
        [DllImport(Bthprops, EntryPoint = "BluetoothUpdateDeviceRecord")] static extern int BluetoothUpdateDeviceRecord_(ref BLUETOOTH_DEVICE_INFO deviceInfo);
        [DllImport(Bthprops, EntryPoint = "BluetoothDisplayDeviceProperties")] static extern bool BluetoothDisplayDeviceProperties_(IntPtr hWndParent, ref BLUETOOTH_DEVICE_INFO deviceInfo);
        /// <summary>
        /// passkeyLength is in characters.
        /// </summary>
        [DllImport(Bthprops, CharSet = CharSet.Unicode)] static extern int BluetoothAuthenticateDevice(IntPtr hWndParent, IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey, int passkeyLength);
        [DllImport(Bthprops)] static extern int BluetoothAuthenticateDeviceEx(IntPtr hWndParent, IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, byte[] oobData, BLUETOOTH_AUTHENTICATION_REQUIREMENTS requirements);
        [DllImport(Bthprops, CharSet = CharSet.Unicode)] static extern int BluetoothSendAuthenticationResponse(IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey);
        [DllImport(Bthprops)] static extern int BluetoothSendAuthenticationResponseEx(IntPtr hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__NUMERIC_COMPARISON_PASSKEY_INFO response);
        [DllImport(Bthprops)] static extern int BluetoothSendAuthenticationResponseEx(IntPtr hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__OOB_DATA_INFO response);
        [DllImport(Bthprops)] static extern int BluetoothSendAuthenticationResponseEx(IntPtr hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__PIN_INFO response);
        /// <summary>
        /// The system calls the callback until the registration is undone, so the delegate has to
        /// stay referenced until then.
        /// </summary>
        [DllImport(Bthprops, EntryPoint = "BluetoothRegisterForAuthentication")] static extern ERROR BluetoothRegisterForAuthentication_(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK callback, IntPtr param);
        [DllImport(Bthprops, EntryPoint = "BluetoothRegisterForAuthenticationEx")] static extern ERROR BluetoothRegisterForAuthenticationEx_(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK_EX callback, IntPtr param);
        [DllImport(Bthprops)] public static extern bool BluetoothUnregisterAuthentication(IntPtr hRegHandle);
        [DllImport(Bthprops)] static extern int BluetoothSetServiceState(IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, ref Guid service, int flags);
        /// <summary>
        /// count is the capacity in and the number of services out. The byte array holds 16-byte
        /// GUIDs; three services need 48 bytes.
        /// </summary>
        [DllImport(Bthprops)] static extern ERROR BluetoothEnumerateInstalledServices(IntPtr hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, ref int count, byte[] services);
        /// <summary>
        /// The callback runs only during the call, and returning false from it stops the walk.
        /// </summary>
        [DllImport(Bthprops)] static extern bool BluetoothSdpEnumAttributes(IntPtr stream, int size, PFN_BLUETOOTH_ENUM_ATTRIBUTES_CALLBACK callback, IntPtr param);
        /// <summary>
        /// Winsock has to be started in the process first. The lookup runs Begin, Next repeatedly,
        /// then End.
        /// </summary>
        [DllImport(Ws2_32, EntryPoint = "WSALookupServiceBeginW", SetLastError = true)] static extern WSA_ERROR WSALookupServiceBegin(IntPtr querySet, LUP flags, out IntPtr hLookup);
        [DllImport(Ws2_32, EntryPoint = "WSALookupServiceBeginW", SetLastError = true)] static extern WSA_ERROR WSALookupServiceBegin(ref WSAQUERYSET querySet, LUP flags, out IntPtr hLookup);
        /// <summary>
        /// bufferLength is grown when the buffer is too small, and WSA_E_NO_MORE ends the loop.
        /// </summary>
        [DllImport(Ws2_32, EntryPoint = "WSALookupServiceNextW", SetLastError = true)] static extern WSA_ERROR WSALookupServiceNext(IntPtr hLookup, LUP flags, ref int bufferLength, IntPtr results);
        [DllImport(Ws2_32, SetLastError = true)] public static extern WSA_ERROR WSALookupServiceEnd(IntPtr hLookup);
        [DllImport(Ws2_32, EntryPoint = "WSASetServiceW", SetLastError = true)] static extern WSA_ERROR WSASetService_(ref WSAQUERYSET regInfo, WSAESETSERVICEOP operation, WSAESETSERVICEOP_FLAGS flags);

        #endregion
            #region winmm, msacm32

        /// <summary>
        /// The byte form plays a sound image in memory when the matching SND flag is given.
        /// </summary>
        [DllImport(Winmm)] static extern bool PlaySound(byte[] sound, IntPtr hModule, SND flags);
        [DllImport(Winmm, EntryPoint = "auxGetDevCapsW")] static extern MMSYSERR auxGetDevCaps(uint deviceId, ref AUXCAPS caps, int size);
        [DllImport(Winmm, SetLastError = true)] static extern int auxGetNumDevs();
        [DllImport(Winmm)] static extern MMSYSERR auxGetVolume(uint deviceId, out uint volume);
        /// <summary>
        /// The low word is the left volume and the high word the right. For example, 0x8000FFFF
        /// sets left to full and right to half.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR auxSetVolume(uint deviceId, uint volume);
        [DllImport(Winmm)] static extern uint auxOutMessage(uint deviceId, uint msg, IntPtr param1, IntPtr param2);
        /// <summary>
        /// callback and open describe how the mixer notifies the caller.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR mixerOpen(out IntPtr hMixer, uint mixerId, uint callback, uint instance, uint open);
        [DllImport(Winmm)] internal static extern MMSYSERR mixerClose(IntPtr hMixer);
        [DllImport(Winmm)] static extern int mixerGetNumDevs();
        [DllImport(Winmm, EntryPoint = "mixerGetDevCapsW")] static extern MMSYSERR mixerGetDevCaps(UIntPtr mixerId, out MIXERCAPS caps, int size);
        [DllImport(Winmm)] static extern MMSYSERR mixerGetID(IntPtr hMixer, out uint mixerId, MIXER_OBJECTF flags);
        /// <summary>
        /// The size field of MIXERLINE has to be set, and the flags choose what identifies the
        /// line.
        /// </summary>
        [DllImport(Winmm, EntryPoint = "mixerGetLineInfoW")] static extern MMSYSERR mixerGetLineInfo(IntPtr hMixer, ref MIXERLINE line, MIXER_OBJECTF flags);
        [DllImport(Winmm, EntryPoint = "mixerGetLineInfoW")] static extern MMSYSERR mixerGetLineInfo(IntPtr hMixer, ref MIXERLINE line, MIXER_GETLINEINFOF flags);
        [DllImport(Winmm, EntryPoint = "mixerGetLineControlsW")] static extern MMSYSERR mixerGetLineControls(IntPtr hMixer, ref MIXERLINECONTROLS controls, MIXER_OBJECTF flags);
        [DllImport(Winmm, EntryPoint = "mixerGetLineControlsW")] static extern MMSYSERR mixerGetLineControls(IntPtr hMixer, ref MIXERLINECONTROLS controls, MIXER_GETLINECONTROLSF flags);
        /// <summary>
        /// The size fields of the details structure and its items have to be set before the call.
        /// </summary>
        [DllImport(Winmm, EntryPoint = "mixerGetControlDetailsW")] static extern MMSYSERR mixerGetControlDetails(IntPtr hMixer, ref MIXERCONTROLDETAILS details, MIXER_OBJECTF flags);
        [DllImport(Winmm)] static extern MMSYSERR mixerSetControlDetails(IntPtr hMixer, ref MIXERCONTROLDETAILS details, MIXER_OBJECTF flags);
        [DllImport(Winmm)] static extern uint mixerMessage(IntPtr hMixer, uint msg, IntPtr param1, IntPtr param2);
        [DllImport(Winmm)] static extern int waveInGetNumDevs();
        [DllImport(Winmm, EntryPoint = "waveInGetDevCapsW")] static extern MMSYSERR waveInGetDevCaps(UIntPtr deviceId, out WAVEINCAPS caps, int size);
        [DllImport(Winmm, EntryPoint = "waveInGetErrorTextW", CharSet = CharSet.Unicode)] static extern MMSYSERR waveInGetErrorText(MMSYSERR error, StringBuilder text, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveInGetID(IntPtr hWaveIn, out PRODUCT_ID deviceId);
        /// <summary>
        /// The callback runs on a system thread while the device is open, so its delegate has to
        /// stay referenced until waveInClose.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveInOpen(out IntPtr hWaveIn, PRODUCT_ID deviceId, ref WAVEFORMATEX format, WaveInProc callback, IntPtr instance, WAVE_OPEN_FLAGS flags);
        [DllImport(Winmm)] static extern MMSYSERR waveInOpen(out IntPtr hWaveIn, PRODUCT_ID deviceId, ref WAVEFORMATEX format, IntPtr callback, IntPtr instance, WAVE_OPEN_FLAGS flags);
        [DllImport(Winmm)] internal static extern MMSYSERR waveInClose(IntPtr hWaveIn);
        /// <summary>
        /// A header is prepared before it is added, and unprepared only after the device has
        /// returned it.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveInPrepareHeader(IntPtr hWaveIn, ref WAVEHDR header, uint size);
        [DllImport(Winmm)] static extern MMSYSERR waveInPrepareHeader(IntPtr hWaveIn, IntPtr header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveInUnprepareHeader(IntPtr hWaveIn, ref WAVEHDR header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveInUnprepareHeader(IntPtr hWaveIn, IntPtr header, int size);
        /// <summary>
        /// Headers and buffers stay at fixed addresses while the device owns them, which is what
        /// the IntPtr forms allow.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveInAddBuffer(IntPtr hWaveIn, ref WAVEHDR header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveInAddBuffer(IntPtr hWaveIn, IntPtr header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveInStart(IntPtr hWaveIn);
        [DllImport(Winmm)] static extern MMSYSERR waveInStop(IntPtr hWaveIn);
        /// <summary>
        /// Stops input and returns every pending buffer marked done.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveInReset(IntPtr hWaveIn);
        [DllImport(Winmm)] static extern uint waveInMessage(IntPtr hWaveIn, uint msg, IntPtr param1, IntPtr param2);
        [DllImport(Winmm)] static extern int waveOutGetNumDevs();
        [DllImport(Winmm, EntryPoint = "waveOutGetDevCapsW")] static extern MMSYSERR waveOutGetDevCaps(uint deviceId, out WAVEOUTCAPS caps, int size);
        [DllImport(Winmm, EntryPoint = "waveOutGetErrorTextW", CharSet = CharSet.Unicode)] static extern MMSYSERR waveOutGetErrorText(MMSYSERR error, StringBuilder text, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveOutGetID(IntPtr hWaveOut, out PRODUCT_ID deviceId);
        /// <summary>
        /// The callback runs while the device is open, so its delegate has to stay referenced until
        /// waveOutClose.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveOutOpen(out IntPtr hWaveOut, PRODUCT_ID deviceId, ref WAVEFORMATEX format, WaveOutProc callback, IntPtr instance, WAVE_OPEN_FLAGS flags);
        [DllImport(Winmm)] static extern MMSYSERR waveOutOpen(out IntPtr hWaveOut, PRODUCT_ID deviceId, ref WAVEFORMATEX format, IntPtr callback, IntPtr instance, WAVE_OPEN_FLAGS flags);
        [DllImport(Winmm)] internal static extern MMSYSERR waveOutClose(IntPtr hWaveOut);
        [DllImport(Winmm)] static extern MMSYSERR waveOutPrepareHeader(IntPtr hWaveOut, IntPtr header, int size);
        /// <summary>
        /// Fails while the device still holds the header, so the header is unprepared only after it
        /// comes back done.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveOutUnprepareHeader(IntPtr hWaveOut, IntPtr header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveOutWrite(IntPtr hWaveOut, ref WAVEHDR header, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveOutPause(IntPtr hWaveOut);
        [DllImport(Winmm)] static extern MMSYSERR waveOutRestart(IntPtr hWaveOut);
        /// <summary>
        /// Stops playback and returns every pending buffer marked done.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveOutReset(IntPtr hWaveOut);
        [DllImport(Winmm)] static extern MMSYSERR waveOutBreakLoop(IntPtr hWaveOut);
        /// <summary>
        /// The type field of MMTIME asks for a format, and the driver may answer in a different
        /// one.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveOutGetPosition(IntPtr hWaveOut, out MMTIME time, int size);
        [DllImport(Winmm)] static extern MMSYSERR waveOutGetPitch(IntPtr hWaveOut, out uint pitch);
        [DllImport(Winmm)] static extern MMSYSERR waveOutSetPitch(IntPtr hWaveOut, uint pitch);
        [DllImport(Winmm)] static extern MMSYSERR waveOutGetPlaybackRate(IntPtr hWaveOut, out uint rate);
        [DllImport(Winmm)] static extern MMSYSERR waveOutSetPlaybackRate(IntPtr hWaveOut, uint rate);
        /// <summary>
        /// Uses the same left and right word packing as auxSetVolume.
        /// </summary>
        [DllImport(Winmm)] static extern MMSYSERR waveOutGetVolume(IntPtr hWaveOut, out uint volume);
        [DllImport(Winmm)] static extern MMSYSERR waveOutSetVolume(IntPtr hWaveOut, uint volume);
        [DllImport(Winmm)] static extern uint waveOutMessage(IntPtr hWaveOut, uint msg, IntPtr param1, IntPtr param2);
        [DllImport(Msacm32)] public static extern int acmDriverClose(IntPtr had, int reserved);
        [DllImport(Msacm32, EntryPoint = "acmDriverDetailsW")] static extern int acmDriverDetails(IntPtr hadid, ref ACMDRIVERDETAILS details, int reserved);
        [DllImport(Msacm32)] static extern int acmDriverEnum(ACMDRIVERENUMCB callback, int instance, ACM_DRIVERENUMF flags);
        [DllImport(Msacm32)] static extern int acmDriverID(IntPtr hao, out IntPtr hadid, int reserved);
        [DllImport(Msacm32)] static extern int acmDriverOpen(out IntPtr had, IntPtr hadid, int reserved);
        [DllImport(Msacm32, EntryPoint = "acmFormatDetailsW")] static extern int acmFormatDetails(IntPtr had, ref ACMFORMATDETAILS details, ACM_FORMATDETAILSF flags);
        [DllImport(Msacm32, EntryPoint = "acmFormatEnumW")] static extern int acmFormatEnum(IntPtr had, ref ACMFORMATDETAILS details, ACMFORMATENUMCB callback, int instance, ACM_FORMATENUMF flags);
        [DllImport(Msacm32)] static extern int acmFormatSuggest(IntPtr had, ref WAVEFORMATEX source, ref WAVEFORMATEX dest, int size, ACM_FORMATSUGGESTF flags);
        [DllImport(Msacm32, EntryPoint = "acmFormatTagEnumW")] static extern int acmFormatTagEnum(IntPtr had, IntPtr details, ACMFORMATTAGENUMCB callback, int instance, int flags);
        [DllImport(Msacm32)] static extern int acmMetrics(IntPtr hao, ACM_METRIC metric, IntPtr output);
        /// <summary>
        /// The output size for an input size comes from acmStreamSize; each header is prepared,
        /// converted and unprepared in that order.
        /// </summary>
        [DllImport(Msacm32)] static extern int acmStreamOpen(out IntPtr has, IntPtr had, ref WAVEFORMATEX source, ref WAVEFORMATEX dest, ref WAVEFILTER filter, IntPtr callback, int instance, ACM_STREAMOPENF flags);
        [DllImport(Msacm32)] static extern int acmStreamOpen(out IntPtr has, IntPtr had, ref WAVEFORMATEX source, ref WAVEFORMATEX dest, IntPtr filter, IntPtr callback, int instance, ACM_STREAMOPENF flags);
        [DllImport(Msacm32)] public static extern int acmStreamClose(IntPtr has, int flags);
        /// <summary>
        /// Gives the output bytes needed for a given number of input bytes, or the reverse,
        /// depending on the flags.
        /// </summary>
        [DllImport(Msacm32)] static extern int acmStreamSize(IntPtr has, int input, out int output, ACM_STREAMSIZEF flags);
        [DllImport(Msacm32)] static extern int acmStreamPrepareHeader(IntPtr has, ref ACMSTREAMHEADER header, int flags);
        [DllImport(Msacm32)] static extern int acmStreamUnprepareHeader(IntPtr has, ref ACMSTREAMHEADER header, int flags);
        /// <summary>
        /// The header's used length fields report how much input was consumed and how much output
        /// was written.
        /// </summary>
        [DllImport(Msacm32)] static extern int acmStreamConvert(IntPtr has, ref ACMSTREAMHEADER header, ACM_STREAMCONVERTF flags);

        #endregion
    }
}
