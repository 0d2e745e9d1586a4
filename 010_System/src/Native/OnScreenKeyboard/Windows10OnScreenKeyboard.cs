/*
 * Shows, hides and watches the system touch keyboard. Visibility is read from the style bits of
 * the window found by class name. Show and Hide call Toggle only when that reading differs from
 * the wanted state, because the COM call flips the keyboard rather than setting it. Subscribing to
 * VisibleChanged starts a timer that compares each reading with the last one, and removing the
 * last handler stops it. The static facade creates one keyboard lazily and picks the Windows 11
 * variant when its check says so.
 */
namespace System.Native.OnScreenKeyboard
{
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// The Windows 10 touch keyboard (TabTip). Its window is found by class name; it is toggled
    /// through the ITipInvocation COM object, and its visibility is polled while anyone listens
    /// for changes.
    /// </summary>
    class Windows10OnScreenKeyboard
    {
        const string KEYBOARD_WINDOW_CLASS = "IPTip_Main_Window";

        /// <summary>
        /// Class identifier of the COM object that implements ITipInvocation; Toggle creates a new
        /// instance from it on every call.
        /// </summary>
        static readonly Guid CLSID_UIHostNoLaunch = new Guid("4CE576FA-83DC-4F88-951C-9D0782B4E376");

        /// <summary>
        /// The state is read four times a second, so a change is reported up to about a quarter
        /// second late.
        /// </summary>
        const int POLL_INTERVAL_MS = 250;

        private EventHandler _VisibleChanged;
        private System.Threading.Timer _PollTimer;
        /// <summary>
        /// The state seen at the last poll. It is set when the timer starts, so the first tick
        /// compares against the state at subscription, not against false.
        /// </summary>
        private bool _LastVisible;

        public virtual DockStyle Dock { get; set; }

        /// <summary>True while the keyboard window exists, is visible and is not disabled.</summary>
        public bool Visible
        {
            get
            {
                IntPtr hWnd = Win32.FindWindow_(KEYBOARD_WINDOW_CLASS, null);
                if (hWnd == IntPtr.Zero)
                    return false;
                // A window that exists but is hidden or disabled counts as not visible.
                var style = (WS)(uint)Win32.GetWindowLong(hWnd, GWL.STYLE);
                return (style & WS.VISIBLE) == WS.VISIBLE && (style & WS.DISABLED) != WS.DISABLED;
            }
        }

        public event EventHandler VisibleChanged
        {
            add
            {
                // The lock keeps the handler list and the timer's creation together, so two
                // subscribers cannot start two timers.
                lock (this)
                {
                    _VisibleChanged += value;
                    if (_PollTimer == null)
                    {
                        _LastVisible = Visible;
                        // The timer runs Poll on a thread-pool thread, so handlers run off the UI
                        // thread and must marshal back to it themselves.
                        _PollTimer = new System.Threading.Timer(Poll, null, POLL_INTERVAL_MS, POLL_INTERVAL_MS);
                    }
                }
            }
            remove
            {
                lock (this)
                {
                    _VisibleChanged -= value;
                    // Once no handlers remain the timer is disposed; a later subscription starts a
                    // new one and reads the state again.
                    if (_VisibleChanged == null && _PollTimer != null)
                    {
                        _PollTimer.Dispose();
                        _PollTimer = null;
                    }
                }
            }
        }

        public void Show()
        {
            // The check is needed because Toggle would hide a keyboard that is already shown.
            if (!Visible)
                Toggle();
        }

        public void Hide()
        {
            if (Visible)
                Toggle();
        }

        /// <summary>The keyboard window's screen bounds; false when it is not shown.</summary>
        public bool TryGetBounds(out Rectangle result)
        {
            result = Rectangle.Empty;
            IntPtr hWnd = Win32.FindWindow_(KEYBOARD_WINDOW_CLASS, null);
            // The && chain stops at the first false, leaving result as Rectangle.Empty when the
            // window is missing or hidden.
            return hWnd != IntPtr.Zero && Visible && Win32.TryGetWindowRect(hWnd, out result);
        }

        private static void Toggle()
        {
            // The object is released in finally, so no reference is held between toggles.
            var invocation = (ITipInvocation)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_UIHostNoLaunch));
            try
            {
                invocation.Toggle(Win32.GetDesktopWindow());
            }
            finally
            {
                Marshal.ReleaseComObject(invocation);
            }
        }

        private void Poll(object state)
        {
            bool visible = Visible;
            // Nothing is raised while the state stays the same.
            if (visible == _LastVisible)
                return;
            _LastVisible = visible;
            // The handler is copied to a local, so a remove between the null test and the call
            // cannot leave a null delegate.
            var handler = _VisibleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Toggle is the first method after IUnknown, so its slot position must not change.
        /// </summary>
        [ComImport, Guid("37C994E7-432B-4834-A2F7-DCE1F13B834B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface ITipInvocation
        {
            void Toggle(IntPtr hwnd);
        }
    }

    /// <summary>
    /// The on-screen keyboard of the running Windows version, created on first use.
    /// </summary>
    public static class OnScreenKeyboard
    {
        /// <summary>
        /// Lazy creates the keyboard once, thread-safely by default, on the first use of any member
        /// below, so the Windows version check runs at most once.
        /// </summary>
        private static readonly Lazy<Windows10OnScreenKeyboard> _Keyboard = new Lazy<Windows10OnScreenKeyboard>(
            () => Windows11OnScreenKeyboard.IsWindows11 ? new Windows11OnScreenKeyboard() : new Windows10OnScreenKeyboard());

        public static bool Visible { get { return _Keyboard.Value.Visible; } }

        public static event EventHandler VisibleChanged
        {
            // Every facade call reaches the same instance, so handlers added here share one poll
            // timer.
            add { _Keyboard.Value.VisibleChanged += value; }
            remove { _Keyboard.Value.VisibleChanged -= value; }
        }

        public static void Show() { _Keyboard.Value.Show(); }

        public static void Hide() { _Keyboard.Value.Hide(); }

        public static bool TryGetBounds(out Rectangle result) { return _Keyboard.Value.TryGetBounds(out result); }
    }
}
