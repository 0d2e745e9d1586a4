/*
 * Wraps native window, cursor, button, IP-address, memory-status and handle-allocation calls in
 * managed overloads of the partial Win32 class. Most wrappers turn System.Drawing Rectangle and
 * Point values into RECT and POINT, call the native entry point (often the one with a trailing
 * underscore), and pass the result to MustEqual or MustNotEqual with the expected value. The Try
 * variants call the same entry points but report a zero result as false instead. The many
 * CreateWindowEx overloads narrow down to two that call the native function and wrap the non-zero
 * handle in a SafeWindowHandle. The button helpers send BM commands through SendMessage and
 * convert the raw result into bool, bool?, int or BST.
 */
namespace System.Native
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public static partial class Win32
    {
        /// <summary>
        /// Forwards to IntPtr.Add, so the offset is in bytes: 0x1000 plus 8 gives 0x1008.
        /// </summary>
        public static nint Add(this IntPtr source, int offset)
        {
            return IntPtr.Add(source, offset);
        }

        /// <summary>
        /// Each Alloc overload that takes an explicit size rejects zero and negative sizes before
        /// calling AllocImpl, so AllocImpl never sees a size below one from these paths.
        /// </summary>
        public static SafeHandle Alloc(int size, MemoryAllocationType type)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size, type);
        }

        public static SafeHandle Alloc(int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size);
        }

        public static SafeHandle Alloc(int size, bool deleteOld)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size, deleteOld);
        }

        /// <summary>
        /// The generic overloads take the size from Marshal.SizeOf of T, so they skip the size
        /// check; T must be a type the marshaller can size.
        /// </summary>
        public static SafeHandle Alloc<T>(MemoryAllocationType type)
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)), type);
        }

        public static SafeHandle Alloc<T>()
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Sizes the block by T rather than by the runtime type of value, and always passes true as
        /// deleteOld.
        /// </summary>
        public static SafeHandle Alloc<T>(object value)
        {
            return AllocImpl(value, Marshal.SizeOf(typeof(T)), true);
        }

        /// <summary>
        /// Checks run in order, so a null value is reported before a bad size when both are wrong.
        /// </summary>
        public static SafeHandle Alloc(object value,
            int size,
            bool deleteOld,
            MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            else if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, deleteOld, type);
        }

        public static SafeHandle Alloc(object value, int size, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            else if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, deleteOld);
        }

        public static SafeHandle Alloc(object value, int size, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            else if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            // This overload and the next fix deleteOld at true when the caller does not give it.
            return AllocImpl(value, size, true, type);
        }

        public static SafeHandle Alloc(object value, int size)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            else if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, true);
        }

        /// <summary>
        /// Here the size comes from Marshal.SizeOf(value), i.e. the marshaled layout of the value's
        /// runtime type. The null check must come first because Marshal.SizeOf throws on a null
        /// object.
        /// </summary>
        public static SafeHandle Alloc(object value, bool deleteOld, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld, type);
        }

        public static SafeHandle Alloc(object value, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld);
        }

        public static SafeHandle Alloc(object value, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), true, type);
        }

        /// <summary>
        /// Builds the AND and XOR masks for a cursor from a color bitmap. A pixel equal to
        /// transparentColor gets white in the AND mask and black in the XOR mask, so the screen
        /// shows through (screen AND white XOR black leaves it unchanged). Any other pixel gets
        /// black in the AND mask and its own color in the XOR mask, so the screen is cleared and
        /// then the color drawn. Both out bitmaps belong to the caller.
        /// </summary>
        private static void CreateCursorMaskBitmaps(
            SafeHandle hBitmap,
            Size size,
            COLORREF transparentColor,
            out SafeHandle hAndMaskBitmap,
            out SafeHandle hXorMaskBitmap)
        {
            // The screen DC is the template for both mask bitmaps and all three memory DCs, so the
            // masks share the display's color format.
            using (var hdcSrc = GetDC())
            {
                // The masks take the full size given, so size must not exceed the source bitmap or
                // GetPixel reads past its edge.
                hAndMaskBitmap = CreateCompatibleBitmap(hdcSrc, size.Width, size.Height);
                hXorMaskBitmap = CreateCompatibleBitmap(hdcSrc, size.Width, size.Height);

                // Nested usings dispose in reverse order, so each DC loses its selection before
                // the DC itself is released.
                using (var hSrcDC = CreateCompatibleDC(hdcSrc))
                using (var hSrcBmpSel = SelectObject(hSrcDC, hBitmap))
                {
                    using (var hAndMaskDC = CreateCompatibleDC(hdcSrc))
                    using (var hAndMaskBmpSel = SelectObject(hAndMaskDC, hAndMaskBitmap))
                    {
                        using (var hXorMaskDC = CreateCompatibleDC(hdcSrc))
                        using (var hXorMaskBmpSel = SelectObject(hXorMaskDC, hXorMaskBitmap))
                        {
                            // The raw handles stay valid only while the surrounding using blocks
                            // keep the DCs alive, which covers the whole pixel loop.
                            var hSrcDCPtr = hSrcDC.DangerousGetHandle();
                            var hAndMaskDCPtr = hAndMaskDC.DangerousGetHandle();
                            var hXorMaskDCPtr = hXorMaskDC.DangerousGetHandle();

                            var white = RGB(255, 255, 255);
                            var black = RGB(0, 0, 0);

                            // Columns outer, rows inner; the cost is three GDI calls per pixel, so
                            // a 32 by 32 bitmap takes 3072 calls.
                            for (var x = 0; x < size.Width; x++)
                                for (var y = 0; y < size.Height; y++)
                                {
                                    var pixel = GetPixel(hSrcDCPtr, x, y);
                                    if (pixel == transparentColor)
                                    {
                                        SetPixel(hAndMaskDCPtr, x, y, white);
                                        SetPixel(hXorMaskDCPtr, x, y, black);
                                    }
                                    else
                                    {
                                        SetPixel(hAndMaskDCPtr, x, y, black);
                                        SetPixel(hXorMaskDCPtr, x, y, pixel);
                                    }
                                }

                            // Selects back the object returned by the first SelectObject, so the
                            // mask bitmap is not left selected into a DC when the caller uses it,
                            // since a GDI bitmap can be selected into only one DC at a time.
                            SelectObject(hXorMaskDC, hXorMaskBmpSel);
                        }

                        SelectObject(hAndMaskDC, hAndMaskBmpSel);
                    }

                    SelectObject(hSrcDC, hSrcBmpSel);
                }
            }
        }

        #region [Cursor]

        public static IntPtr GetCursor()
        {
            // Zero means no cursor is set; that result goes to MustNotEqual like a failure.
            return MustNotEqual(GetCursor_(), IntPtr.Zero);
        }

        public static System.Drawing.Point GetCursorPos()
        {
            POINT p;
            // The POINT filled by the native call becomes a System.Drawing.Point on return.
            MustEqual(GetCursorPos(out p), true);
            return p;
        }

        public static IntPtr LoadCursor(IntPtr hInstance, IDC cursorId)
        {
            // The IDC value is cast to int and then IntPtr so it travels in the name parameter as
            // an integer resource id, the usual Win32 convention for predefined cursors.
            return LoadCursor_(hInstance, (IntPtr)(int)cursorId);
        }

        public static IntPtr LoadCursor(IntPtr hInstance, string cursorName)
        {
            // Passes a named cursor resource from the given module instance.
            return LoadCursor_(hInstance, cursorName);
        }

        public static void SetCursorPos(Point value)
        {
            MustEqual(SetCursorPos(value.X, value.Y), true);
        }

        /// <summary>
        /// The native call returns the display counter after it is raised or lowered. A hide
        /// that takes it below zero is normal, so the counter is not treated as a failure.
        /// </summary>
        public static void ShowCursor(bool show)
        {
            ShowCursor_(show);
        }

        #endregion

        #region [Net API]

        public static int FIRST_IPADDRESS(int x)
        {
            return ((x >> 24) & 0xFF);
        }

        public static int FOURTH_IPADDRESS(int x)
        {
            return (x & 0xFF);
        }

        public static IntPtr MAKEIPADDRESS(byte b1, byte b2, byte b3, byte b4)
        {
            // Packs the bytes the other way: 192, 168, 0, 1 give 0xC0A80001. The shifted parts
            // never overlap, so + gives the same bits as |.
            var x = ((int)b1 << 24) + ((int)b2 << 16) + ((int)b3 << 8) + (int)b4;
            return (IntPtr)x;
        }

        public static IntPtr MAKEIPRANGE(short low, short high)
        {
            // Only the low eight bits of each bound are kept. high lands in bits 8 to 15 and low in
            // bits 0 to 7, so low 1 and high 9 give 0x0901.
            return (IntPtr)(((high & 0x00FF) << 8) + (low & 0x00FF));
        }

        public static int SECOND_IPADDRESS(int x)
        {
            return ((x >> 16) & 0xFF);
        }

        public static int THIRD_IPADDRESS(int x)
        {
            return ((x >> 8) & 0xFF);
        }

        #endregion

        internal static RegionType SelectClipRgn(SafeHandle hdc, IntPtr hrgn)
        {
            // Passes the raw device context handle to the native overload, so hdc must not be null
            // here.
            return SelectClipRgn(hdc.DangerousGetHandle(), hrgn);
        }

        public static Rectangle AdjustWindowRectEx(Rectangle clientBounds, WS style, bool hasMenu, WS_EX exStyle)
        {
            // The client rectangle goes in and the native call grows it in place to the window
            // rectangle needed for the given styles, menu and frame.
            RECT r = clientBounds;
            MustEqual(AdjustWindowRectEx(ref r, style, hasMenu, exStyle), true);
            return r;
        }

        public static void BringWindowToTop(IntPtr hWnd)
        {
            MustEqual(BringWindowToTop_(hWnd), true);
        }

        public static IntPtr ChildWindowFromPointEx(IntPtr hWndParent, Point point, CWP uFlags)
        {
            // Converts the point to POINT before the native overload is chosen.
            POINT p = point;
            return ChildWindowFromPointEx(hWndParent, p, uFlags);
        }

        /// <summary>
        /// Builds a message-only window: HWND_MESSAGE as parent, no window style, empty bounds, no
        /// menu, instance or creation data. The class atom travels as the handle value of the
        /// SafeHandle, and only its low 16 bits are kept by the ushort cast.
        /// </summary>
        internal static SafeHandle CreateMessageWindowEx(SafeHandle classAtom, string windowName)
        {
            if (classAtom == null)
                throw new ArgumentNullException("classAtom");

            var hWndParent = HWND_MESSAGE;
            return CreateWindowEx(WS_EX.LEFT,
                (ushort)classAtom.DangerousGetHandle().ToInt32(),
                windowName,
                (WS)0,
                System.Drawing.Rectangle.Empty,
                hWndParent,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero);
        }

        /// <summary>
        /// Same message-only window, with the class given by name; a null class name is rejected
        /// before the native call.
        /// </summary>
        internal static SafeHandle CreateMessageWindowEx(string className, string windowName)
        {
            if (className == null)
                throw new ArgumentNullException("className");

            var hWndParent = HWND_MESSAGE;
            return CreateWindowEx(WS_EX.LEFT,
                                                                       className,
                                                                       windowName,
                                                                       (WS)0,
                                                                       System.Drawing.Rectangle.Empty,
                                                                       hWndParent,
                                                                       IntPtr.Zero,
                                                                       IntPtr.Zero,
                                                                       IntPtr.Zero);
        }

        /// <summary>
        /// The Rectangle is split into x, y, width and height for the native call. A non-zero
        /// handle is wrapped in a SafeWindowHandle with true as its second argument; a zero handle
        /// goes to MustNotEqual first.
        /// </summary>
        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            string className,
            string windowName,
            WS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            var hWnd = CreateWindowEx(exStyle,
                className,
                windowName,
                style,
                bounds.X,
                bounds.Y,
                bounds.Width,
                bounds.Height,
                hWndParent,
                hMenu,
                hInstance,
                hParam);

            hWnd = MustNotEqual(hWnd, IntPtr.Zero);
            return new SafeWindowHandle(hWnd, true);
        }

        /// <summary>
        /// The class-style value is cast to WS with its bits unchanged and then follows the WS
        /// path.
        /// </summary>
        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            string className,
            string windowName,
            CS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            return CreateWindowEx(exStyle,
                className,
                windowName,
                (WS)style,
                bounds,
                hWndParent,
                hMenu,
                hInstance,
                hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            ushort classAtom,
            string windowName,
            WS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            // Packs the atom with MAKEDWORD alongside zero and passes it where the class name
            // goes, so the native call looks the class up by atom instead of by string.
            var hWnd = CreateWindowEx(exStyle,
                MAKEDWORD(classAtom, 0),
                windowName,
                style,
                bounds.X,
                bounds.Y,
                bounds.Width,
                bounds.Height,
                hWndParent,
                hMenu,
                hInstance,
                hParam);

            hWnd = MustNotEqual(hWnd, IntPtr.Zero);
            return new SafeWindowHandle(hWnd, true);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            ushort classAtom,
            string windowName,
            CS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            return CreateWindowEx(exStyle,
                classAtom,
                windowName,
                (WS)style,
                bounds,
                hWndParent,
                hMenu,
                hInstance,
                hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            SafeHandle classAtom,
            string windowName,
            WS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            // Null is rejected before DangerousGetHandle would be called on it.
            if (classAtom == null)
                throw new ArgumentNullException("classAtom");

            return CreateWindowEx(exStyle,
                (ushort)classAtom.DangerousGetHandle().ToInt32(),
                windowName,
                style,
                bounds,
                hWndParent,
                hMenu,
                hInstance,
                hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle,
            SafeHandle classAtom,
            string windowName,
            CS style,
            Rectangle bounds,
            IntPtr hWndParent,
            IntPtr hMenu,
            IntPtr hInstance,
            IntPtr hParam)
        {
            return CreateWindowEx(exStyle,
                classAtom,
                windowName,
                (WS)style,
                bounds,
                hWndParent,
                hMenu,
                hInstance,
                hParam);
        }

        /// <summary>
        /// Maps a WinForms CreateParams onto the native call. Style, extended style, caption,
        /// bounds and parent come from it, while menu and instance stay zero. GetParam turns Param
        /// into a handle that is disposed when the using block ends. This is enough because the
        /// native call sends its creation messages synchronously before returning, so the lParam
        /// block only needs to outlive the call.
        /// </summary>
        internal static SafeHandle CreateWindowEx(System.Windows.Forms.CreateParams createParams)
        {
            if (createParams == null)
                throw new ArgumentNullException("createParams");

            // A null ClassName is refused here, before any creation data is built.
            if (createParams.ClassName == null)
                throw new ArgumentException("Class name not specified", "createParams");

            using (var pCreateParams = GetParam(createParams.Param))
            {
                return CreateWindowEx((WS_EX)createParams.ExStyle,
                                      createParams.ClassName,
                                      createParams.Caption,
                                      (WS)createParams.Style,
                                      new Rectangle(createParams.X,
                                          createParams.Y,
                                          createParams.Width,
                                          createParams.Height),
                                      createParams.Parent,
                                      IntPtr.Zero,
                                      IntPtr.Zero,
                                      pCreateParams.DangerousGetHandle());
            }
        }

        public static void EnableWindow(IntPtr hWnd, bool enable)
        {
            MustEqual(EnableWindow_(hWnd, enable), true);
        }

        public static IEnumerable<IntPtr> EnumerateWindows()
        {
            return new WindowIterator();
        }

        /// <summary>
        /// Collects the top-level windows for which the predicate holds. The callback always
        /// returns true, so the enumeration runs to the end. Matches build up in the captured list
        /// and come back as an array in enumeration order. An empty array means nothing matched.
        /// </summary>
        private static IntPtr[] EnumWindows(Func<IntPtr, bool> hWndPredicate)
        {
            if (hWndPredicate == null)
                throw new ArgumentNullException("hWndPredicate");

            var retVal = new List<IntPtr>();
            // The delegate sits in a local for the whole synchronous native call, so it stays
            // alive while native code calls it back.
            EnumWindowsProc cb = (hWnd, lParam) =>
            {
                if (hWndPredicate(hWnd))
                    retVal.Add(hWnd);

                return true;
            };

            MustEqual(EnumWindows(cb, IntPtr.Zero), true);
            return retVal.ToArray();
        }

        public static IntPtr FindWindow(string className, string windowName)
        {
            // A null window name is rejected, while a null className makes the native lookup match
            // any class.
            if (windowName == null)
                throw new ArgumentNullException("windowName");

            return MustNotEqual(FindWindow_(className, windowName), IntPtr.Zero);
        }

        public static IntPtr FindWindowEx(IntPtr parent, IntPtr after, string className)
        {
            // The cast to string picks the four-argument string overload, and a null window name
            // matches any title.
            return FindWindowEx(parent, after, className, (string)null);
        }

        public static IntPtr GetActiveWindow()
        {
            return MustNotEqual(GetActiveWindow_(), IntPtr.Zero);
        }

        public static Rectangle GetClientRect(IntPtr hWnd)
        {
            RECT r;
            MustEqual(GetClientRect(hWnd, out r), true);
            return r;
        }

        public static IEnumerable<IntPtr> GetDescendantWindows(IntPtr hWnd)
        {
            return new WindowDescendantIterator(hWnd);
        }

        public static IntPtr GetDesktopWindow()
        {
            return MustNotEqual(GetDesktopWindow_(), IntPtr.Zero);
        }

        public static IntPtr GetForegroundWindow()
        {
            // Off Windows no user32 knows the windows: the foreground one is this program's active form
            // (with no window manager to activate one, its first form).
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                var form = System.Windows.Forms.Form.ActiveForm ?? System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault();
                return MustNotEqual(form == null ? IntPtr.Zero : form.Handle, IntPtr.Zero);
            }
            return MustNotEqual(GetForegroundWindow_(), IntPtr.Zero);
        }

        public static GUITHREADINFO GetGUIThreadInfo(int threadId)
        {
            // cbSize must be set before the call so the native side knows which structure size it
            // was handed.
            var retVal = new GUITHREADINFO { cbSize = Marshal.SizeOf(typeof(GUITHREADINFO)) };
            MustEqual(GetGUIThreadInfo(threadId, ref retVal), true);
            return retVal;
        }

        public static IntPtr GetMainWindowHandle()
        {
            IntPtr hWnd;
            // Fails when the current process has no main window handle, as reported by
            // TryGetMainWindowHandle.
            if (!TryGetMainWindowHandle(out hWnd))
                throw new InvalidOperationException("Unable to locate main window handle");

            return hWnd;
        }

        public static IntPtr GetParent(IntPtr hWnd)
        {
            return GetParent_(hWnd);
        }

        public static Color GetSysColor(COLOR color)
        {
            // The native COLORREF is converted to a Color through the explicit cast defined for
            // it.
            var c = GetSysColor_(color);
            return (Color)c;
        }

        public static IntPtr GetTopWindow(IntPtr parent)
        {
            return GetTopWindow_(parent);
        }

        /// <summary>
        /// With includeDesktop true this forwards to the native top-child lookup. With false it
        /// climbs from parent through GetParent until there is no parent or the next parent would
        /// be the desktop, and returns the last window reached. For a child C whose parent P has no
        /// parent, the loop moves to P once and returns P. The parent parameter is reused as the
        /// loop variable.
        /// </summary>
        public static IntPtr GetTopWindow(IntPtr parent, bool includeDesktop)
        {
            if (includeDesktop)
                return GetTopWindow_(parent);

            var retVal = parent;
            var desktop = GetDesktopWindow();
            while (TryGetParent(retVal, out parent) && (desktop != parent))
                retVal = parent;

            return retVal;
        }

        public static IntPtr GetWindow(IntPtr hWnd, GW cmd)
        {
            return MustNotEqual(GetWindow_(hWnd, cmd), IntPtr.Zero);
        }

        public static IntPtr GetWindowFromThreadId(int threadId)
        {
            IntPtr hWnd;
            // Succeeds only when exactly one top-level window belongs to the thread; zero or
            // several matches end in this exception.
            if (!TryGetWindowFromThreadId(threadId, out hWnd))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "Unable to locate window handle for thread id '{0}'",
                    threadId));

            return hWnd;
        }

        public static WINDOWPLACEMENT GetWindowPlacement(IntPtr hWnd)
        {
            // length must be set before the call; the native result is not checked, so a failed
            // call returns the structure with only length set.
            var placement = new WINDOWPLACEMENT { length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)) };
            GetWindowPlacement(hWnd, ref placement);
            return placement;
        }
        
        public static int GetWindowProcessId(IntPtr hWnd)
        {
            int procId;
            // The thread id returned by the call is discarded; only the process id comes back.
            GetWindowThreadProcessId(hWnd, out procId);
            return procId;
        }

        public static Rectangle GetWindowRect(IntPtr hWnd)
        {
            RECT r;
            MustEqual(GetWindowRect(hWnd, out r), true);
            return r;
        }

        public static IntPtr[] GetWindowsFromProcessId(int processId)
        {
            IntPtr[] hWnd;
            if (!TryGetWindowsFromProcessId(processId, out hWnd))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "Unable to locate window handle for process id '{0}'",
                    processId));

            return hWnd;
        }

        public static string GetWindowText(IntPtr hWnd)
        {
            // The buffer holds 256 characters including the terminator, so longer titles are cut
            // to 255. The returned count trims Length. A count of zero, for an empty title or a
            // failed call, gives an empty string.
            var sb = new StringBuilder(256);
            int count = GetWindowText(hWnd, sb, sb.Capacity);
            if (count > 0)
                sb.Length = count;

            return sb.ToString();
        }

        public static string GetWindowText(SafeHandle hWnd)
        {
            if (hWnd == null)
                throw new ArgumentNullException("hWnd");

            return GetWindowText(hWnd.DangerousGetHandle());
        }

        public static string GetWindowText(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            // Reading Control.Handle creates the window handle if the control has none yet.
            return GetWindowText(control.Handle);
        }

        public static int GetWindowThreadId(IntPtr hWnd)
        {
            int processId;
            // Returns the thread id and throws away the process id; a zero thread id goes through
            // MustNotEqual.
            return GetWindowThreadProcessId(hWnd, out processId);
        }

        public static int GetWindowThreadProcessId(IntPtr hWnd, out int processId)
        {
            return MustNotEqual(GetWindowThreadProcessId_(hWnd, out processId), 0);
        }

        public static void InvalidateWindow(IntPtr hWnd)
        {
            // Invalidates, erases and repaints at once, frame included. The RedrawWindow(hWnd)
            // overload instead adds ALLCHILDREN and leaves out UPDATENOW, so its painting waits
            // for the normal paint cycle.
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ERASE | RDW.UPDATENOW | RDW.FRAME);
        }

        public static void MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
        {
            MustEqual(MoveWindow_(hWnd, x, y, width, height, repaint), true);
        }

        public static void RedrawWindow(IntPtr hWnd)
        {
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }

        public static void RedrawWindow(IntPtr hWnd, RDW flags)
        {
            // Zero for both the rectangle and the region makes the redraw cover the whole window.
            MustEqual(RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, flags), true);
        }

        public static void RedrawWindow(IntPtr hWnd, Rectangle bounds)
        {
            RedrawWindow(hWnd, bounds, IntPtr.Zero, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }

        public static void RedrawWindow(IntPtr hWnd, Rectangle bounds, RDW flags)
        {
            RedrawWindow(hWnd, bounds, IntPtr.Zero, flags);
        }

        public static void RedrawWindow(IntPtr hWnd, Rectangle bounds, IntPtr hUpdateRegion, RDW flags)
        {
            // Converts the bounds to RECT and passes it by reference as the area to redraw.
            RECT r = bounds;
            MustEqual(RedrawWindow(hWnd, ref r, hUpdateRegion, flags), true);
        }

        public static void RedrawWindow(IntPtr hWnd, IntPtr hUpdateRegion, RDW flags)
        {
            MustEqual(RedrawWindow(hWnd, IntPtr.Zero, hUpdateRegion, flags), true);
        }

        public static RegionType ScrollWindowEx(IntPtr hWnd, int dx, int dy, SWFlags flags)
        {
            // Zero scroll rectangle, clip rectangle, update region and update rectangle mean the
            // whole client area scrolls by dx and dy.
            return ScrollWindowEx(hWnd,
                dx,
                dy,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero,
                flags);
        }

        public static RegionType ScrollWindowEx(IntPtr hWnd,
            int dx,
            int dy,
            Rectangle prcClip,
            Rectangle prcUpdate,
            SWFlags flags)
        {
            // The Rectangles are copied into local RECTs because the native signature takes them
            // by reference.
            RECT rPrcClip = prcClip;
            RECT rPrcUpdate = prcUpdate;
            return ScrollWindowEx(hWnd,
                dx,
                dy,
                IntPtr.Zero,
                ref rPrcClip,
                IntPtr.Zero,
                ref rPrcUpdate,
                flags);
        }

        public static IntPtr SetParent(IntPtr child, IntPtr newParent)
        {
            // Returns the previous parent; a zero result, from failure or from a window that had
            // no parent, goes to MustNotEqual.
            return MustNotEqual(SetParent_(child, newParent), IntPtr.Zero);
        }

        public static void SetWindowPos(IntPtr hWnd, IntPtr hWndAfter, int x, int y, int width, int height, SWP flags)
        {
            MustEqual(SetWindowPos_(hWnd, hWndAfter, x, y, width, height, flags), true);
        }

        public static void SetWindowPos(IntPtr hWnd, HWND zorder, int x, int y, int width, int height, SWP flags)
        {
            // The HWND enum value is cast through int into the insert-after handle, so its special
            // values stand for a z-order position instead of a real window.
            SetWindowPos(hWnd, (IntPtr)(int)zorder, x, y, width, height, flags);
        }

        public static void SetWindowPos(IntPtr hWnd, HWND zorder, Rectangle bounds, SWP flags)
        {
            SetWindowPos(hWnd, zorder, bounds.X, bounds.Y, bounds.Width, bounds.Height, flags);
        }

        public static void SetWindowPos(IntPtr hWnd, int x, int y)
        {
            // NOSIZE makes the zero width and height be ignored. NOZORDER is not set, so HWND.TOP
            // also moves the window to the top of the z-order.
            SetWindowPos(hWnd, HWND.TOP, x, y, 0, 0, SWP.NOSIZE);
        }

        public static void SetWindowPos(IntPtr hWnd, Point position)
        {
            SetWindowPos(hWnd, HWND.TOP, position.X, position.Y, 0, 0, SWP.NOSIZE);
        }

        /// <summary>
        ///     The SetWindowText function changes the text of the specified window's title bar
        ///         (if it has one). If the specified window is a control, the text of the control is changed.
        ///         However, SetWindowText cannot change the text of a control in another application.
        /// </summary>
        /// <param name="hWnd">
        ///     <para>
        ///         Handle to the window or control whose text is to be changed.
        ///     </para>
        ///     <para>
        ///         If this parameter is NULL, the function fails.
        ///         Windows NT/2000/XP: This parameter cannot be a window that belongs to another process.
        ///     </para>
        /// </param>
        /// <param name="text">
        ///     <para>
        ///         Pointer to a null-terminated string to be used as the new title or control text.
        ///     </para>
        ///     <para>
        ///         If this parameter is NULL, the function fails.
        ///     </para>
        /// </param>
        public static void SetWindowText(IntPtr hWnd, string text)
        {
            MustEqual(SetWindowText_(hWnd, text), true);
        }

        public static void SetWindowText(SafeHandle hWnd, string text)
        {
            if (hWnd == null)
                throw new ArgumentNullException("hWnd");

            // Null is rejected before DangerousGetHandle would be called on it.
            SetWindowText(hWnd.DangerousGetHandle(), text);
        }

        public static void ShowWindow(IntPtr hWnd, SW cmdShow)
        {
            // The native result tells whether the window was visible before, not success.
            ShowWindow_(hWnd, cmdShow);
        }

        public static bool TryFindWindow(string className, string windowName, out IntPtr result)
        {
            if (windowName == null)
                throw new ArgumentNullException("windowName");

            // A null windowName was rejected above, so this branch covers an empty window name
            // together with a null or empty class name. That case gives zero and false without
            // calling the native lookup.
            result = (string.IsNullOrEmpty(className) && string.IsNullOrEmpty(windowName))
                ? IntPtr.Zero
                : FindWindow_(className, windowName);

            return result != IntPtr.Zero;
        }

        public static bool TryGetActiveWindow(out IntPtr result)
        {
            // Unlike GetActiveWindow, a zero result here means false instead of going to
            // MustNotEqual.
            result = GetActiveWindow_();
            return result != IntPtr.Zero;
        }

        public static bool TryGetForegroundWindow(out IntPtr result)
        {
            result = GetForegroundWindow_();
            return result != IntPtr.Zero;
        }

        public static bool TryGetMainWindowHandle(out IntPtr hWnd)
        {
            // MainWindowHandle is zero when the current process has no main window, which gives
            // false.
            hWnd = Process.GetCurrentProcess().MainWindowHandle;
            return hWnd != IntPtr.Zero;
        }

        public static bool TryGetParent(IntPtr hWnd, out IntPtr result)
        {
            result = GetParent_(hWnd);
            return result != IntPtr.Zero;
        }

        public static bool TryGetWindow(IntPtr hWnd, GW cmd, out IntPtr result)
        {
            result = GetWindow_(hWnd, cmd);
            return result != IntPtr.Zero;
        }

        public static bool TryGetWindowFromPoint(Point point, out IntPtr result)
        {
            POINT p = point;
            // WindowFromPoint gives zero when no window is at the point, which gives false.
            result = WindowFromPoint(p);
            return result != IntPtr.Zero;
        }

        public static bool TryGetWindowFromThreadId(int threadId, out IntPtr hWnd)
        {
            // Every top-level window is checked through GetWindowThreadId, which sends a zero
            // thread id to MustNotEqual. A thread that owns two top-level windows gives false,
            // like a thread that owns none.
            var windows = EnumWindows(x => threadId == GetWindowThreadId(x));
            hWnd = (windows.Length == 1) ? windows[0] : IntPtr.Zero;
            return hWnd != IntPtr.Zero;
        }

        public static bool TryGetWindowRect(IntPtr hWnd, out Rectangle result)
        {
            var retVal = false;
            // Starts as an empty rectangle, so a failed call leaves result empty rather than
            // unset.
            result = new Rectangle();

            RECT r;
            if (GetWindowRect(hWnd, out r))
            {
                result = r;
                retVal = true;
            }

            return retVal;
        }

        public static bool TryGetWindowsFromProcessId(int processId, out IntPtr[] hWnds)
        {
            // Walks EnumerateWindows and keeps each handle whose process id equals processId; an
            // empty array means false.
            Predicate<IntPtr> match = hWnd => processId == GetWindowProcessId(hWnd);

            var retVal = new List<IntPtr>();
            foreach (var hWnd in EnumerateWindows().Where(hWnd => match(hWnd)))
                retVal.Add(hWnd);

            hWnds = retVal.ToArray();
            return hWnds.Length > 0;
        }

        public static bool TryGetWindowThreadProcessId(IntPtr hWnd, out int threadId, out int processId)
        {
            // The native call sets processId even when the thread id is zero, but only a non-zero
            // thread id counts as success.
            threadId = GetWindowThreadProcessId_(hWnd, out processId);
            return threadId != 0;
        }

        public static void UpdateLayeredWindow(IntPtr hwnd,
            IntPtr hdcDst,
            Rectangle rect,
            IntPtr hdcSrc,
            Point pprSrc,
            int crKey,
            ref BLENDFUNCTION pBlend,
            ULW dwFlags)
        {
            // The rectangle is split into a destination position and a destination size. The
            // source point becomes a POINT, and all three locals go by reference, as the native
            // signature requires.
            var rcDst = new POINT(rect.X, rect.Y);
            var sizeDst = new SIZE(rect.Width, rect.Height);
            var rcSrc = new POINT(pprSrc.X, pprSrc.Y);
            UpdateLayeredWindow(hwnd, hdcDst, ref rcDst, ref sizeDst, hdcSrc, ref rcSrc, crKey, ref pBlend, dwFlags);
        }

        public static void UpdateWindow(IntPtr hWnd)
        {
            MustEqual(UpdateWindow_(hWnd), true);
        }

        public static IntPtr WindowFromPoint(Point point)
        {
            POINT p = point;
            return MustNotEqual(WindowFromPoint(p), IntPtr.Zero);
        }

        #region [Buttons]

        public static void Button_Click(IntPtr hwndCtl)
        {
            // BM_CLICK makes the button act as if clicked, so its parent gets the usual click
            // notification.
            SendMessage(hwndCtl, BMCommand.CLICK, IntPtr.Zero, IntPtr.Zero);
        }

        public static void Button_Enable(IntPtr hwndCtl, bool fEnable)
        {
            EnableWindow(hwndCtl, fEnable);
        }

        public static bool? Button_GetCheck(IntPtr hwndCtl)
        {
            // The result is mapped as follows: unchecked gives false, checked gives true, and
            // indeterminate gives null. PUSHED, FOCUS and any other value throw, so a state value
            // that combines flags is not read here.
            var v = (BST)(int)SendMessage(hwndCtl, BMCommand.GETCHECK, IntPtr.Zero, IntPtr.Zero);
            switch (v)
            {
                case BST.UNCHECKED:
                    return false;
                case BST.CHECKED:
                    return true;
                case BST.INDETERMINATE:
                    return null;
                case BST.PUSHED:
                case BST.FOCUS:
                default:
                    throw new InvalidOperationException();
            }
        }

        public static bool Button_GetIdealSize(IntPtr hwnd, IntPtr psize)
        {
            // BooleanIntPtrConverter turns the message result into a bool. psize must point to
            // caller-allocated memory with the native layout that the message expects.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.GETIDEALSIZE, IntPtr.Zero, psize));
        }

        public static bool Button_GetImageList(IntPtr hwnd, IntPtr pbuttonImagelist)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.GETIMAGELIST, IntPtr.Zero, pbuttonImagelist));
        }

        public static int Button_GetNoteLength(IntPtr hwnd)
        {
            // The note length comes back as the message result and is narrowed to an int.
            return IntPtrToInt32(SendMessage(hwnd, BMCommand.GETNOTELENGTH, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool Button_GetSplitInfo(IntPtr hwnd, IntPtr pInfo)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.GETSPLITINFO, IntPtr.Zero, pInfo));
        }

        public static BST Button_GetState(IntPtr hwndCtl)
        {
            // The raw state is cast to BST without mapping, so it can hold several flag bits
            // together, such as CHECKED with FOCUS.
            return (BST)(int)SendMessage(hwndCtl, BMCommand.GETSTATE, IntPtr.Zero, IntPtr.Zero);
        }

        public static string Button_GetText(IntPtr hwndCtl)
        {
            return GetWindowText(hwndCtl);
        }

        public static int Button_GetTextLength(IntPtr hwndCtl)
        {
            return GetWindowTextLength(hwndCtl);
        }

        public static bool Button_GetTextMargin(IntPtr hwnd, IntPtr pmargin)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.GETTEXTMARGIN, IntPtr.Zero, pmargin));
        }

        public static void Button_SetCheck(IntPtr hwndCtl, bool? value)
        {
            BST state;
            // GetValueOrDefault gives false for null, but the HasValue test runs first, so null
            // maps to INDETERMINATE, false to UNCHECKED and true to CHECKED.
            var v0 = value.GetValueOrDefault();
            if (!value.HasValue)
                state = BST.INDETERMINATE;
            else if (v0 == false)
                state = BST.UNCHECKED;
            else if (v0 == true)
                state = BST.CHECKED;
            else
                throw new InvalidOperationException();

            // The check state travels in wParam; lParam stays zero.
            SendMessage(hwndCtl, BMCommand.SETCHECK, (IntPtr)(int)state, IntPtr.Zero);
        }

        public static bool Button_SetDropDownState(IntPtr hwnd, int fDropDown)
        {
            // The drop-down flag goes in wParam as an int.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.SETDROPDOWNSTATE, (IntPtr)fDropDown, IntPtr.Zero));
        }

        public static object Button_SetElevationRequiredState(IntPtr hwnd, IntPtr fRequired)
        {
            // The raw message result comes back boxed as an object, unconverted.
            return SendMessage(hwnd, BMCommand.SETELEVATIONREQIREDSTATE, IntPtr.Zero, fRequired);
        }

        public static bool Button_SetImageList(IntPtr hwnd, IntPtr pbuttonImagelist)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.SETIMAGELIST, IntPtr.Zero, pbuttonImagelist));
        }

        public static bool Button_SetSplitInfo(IntPtr hwnd, IntPtr pInfo)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.SETSPLITINFO, IntPtr.Zero, pInfo));
        }

        public static BST Button_SetState(IntPtr hwndCtl, BST state)
        {
            // The requested state travels in wParam, and the message result is cast back to BST.
            return (BST)(int)SendMessage(hwndCtl, BMCommand.SETSTATE, (IntPtr)(int)state, IntPtr.Zero);
        }

        /// <summary>
        ///     SendMessage(hwndCtl, BMCommand.SETSTYLE, LOWORD(style), MAKELPARAM(fRedraw, 0));
        /// </summary>
        public static void Button_SetStyle(IntPtr hwndCtl, BS style, bool fRedraw)
        {
            // Only the low 16 bits of the style go in wParam; a style of 0x00010001 sends 0x0001.
            // fRedraw goes as 1 or 0 in the low word of lParam.
            SendMessage(
                hwndCtl,
                BMCommand.SETSTYLE,
                (IntPtr)LOWORD((int)style),
                MAKELPARAM(fRedraw ? 1 : 0, 0));
        }

        public static void Button_SetText(IntPtr hwndCtl, string lpsz)
        {
            SetWindowText(hwndCtl, lpsz);
        }

        public static bool Button_SetTextMargin(IntPtr hwnd, IntPtr pmargin)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, BMCommand.SETTEXTMARGIN, IntPtr.Zero, pmargin));
        }

        #endregion [Buttons]

        public static MEMORYSTATUSEX MemoryStatus
        {
            get
            {
                // Length must be set to the structure size before the call. Each read of the
                // property takes a fresh snapshot, and on failure the parameterless Win32Exception
                // picks up the last Win32 error code.
                var s = new MEMORYSTATUSEX { Length = Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
                if (!GlobalMemoryStatusEx(ref s))
                    throw new Win32Exception();

                return s;
            }
        }
    }
}
