/*
 * Wraps Win32 keyboard, hot-key, toolbar, property-sheet, brush, locale and device-context calls
 * in static methods of the partial Win32 class. Most wrappers pass the raw native result through
 * MustEqual or MustNotEqual against the expected success value and return what those helpers
 * return. SafeHandle overloads reject null or invalid handles, then forward the raw handle to the
 * IntPtr overload. New native handles are returned inside SafeBrushHandle, SafeDcHandle or
 * SafeObjectHandle wrappers. Hot-key ids come from a counter shared by all callers and guarded by
 * a lock. Locale writes are followed by a WM_WININICHANGE broadcast.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Keyboard
        
        /// <summary>
        /// Masks the raw GetKeyState_ result down to the Pressed and Toggled flags, so any other
        /// bits it returns never reach callers. IsKeyPressed and IsKeyToggled each test one of
        /// these two flags.
        /// </summary>
        public static KEY_STATES GetKeyState(Keys key)
        {
            return (KEY_STATES)(GetKeyState_(key) & ((int)KEY_STATES.Pressed | (int)KEY_STATES.Toggled));
        }

        /// <summary>
        /// Maps the WinForms modifier bits of a combined Keys value onto the MOD flags used for
        /// hot-key registration; the key-code part is ignored here. For example, Keys.Control |
        /// Keys.Shift | Keys.F5 yields MOD.CONTROL | MOD.SHIFT, and a Keys value with no modifier
        /// bits yields MOD.NONE.
        /// </summary>
        public static MOD GetKeyModifiers(Keys key)
        {
            MOD mod = MOD.NONE;

            if ((key & Keys.Alt) != 0)
            {
                mod |= MOD.ALT;
            }

            if ((key & Keys.Control) != 0)
            {
                mod |= MOD.CONTROL;
            }

            if ((key & Keys.Shift) != 0)
            {
                mod |= MOD.SHIFT;
            }

            // Keys has no named member for this bit, so it is tested through a cast; when it is
            // set the result gains MOD.WIN.
            if ((key & (Keys)0x80000) != 0)
            {
                mod |= MOD.WIN;
            }

            return mod;
        }

        /// <summary>
        /// Keeps only the Keys.KeyCode bits, stripping every modifier, so Keys.Control | Keys.A
        /// yields the VKF value equal to Keys.A (65).
        /// </summary>
        public static VKF GetVirtualKeyCode(Keys key)
        {
            return (VKF)((uint)(key & Keys.KeyCode));
        }

        public static bool IsKeyPressed(Keys keys)
        {
            KEY_STATES state = GetKeyState(keys);

            return (state & KEY_STATES.Pressed) != 0;
        }

        public static bool IsKeyToggled(Keys keys)
        {
            KEY_STATES state = GetKeyState(keys);

            return (state & KEY_STATES.Toggled) != 0;
        }

        /// <summary>
        /// Registers with an id the caller chose; the native result must be true, and that check is
        /// done by MustEqual.
        /// </summary>
        public static void RegisterHotKey(IntPtr hWnd, int id, MOD modifiers, VKF vk)
        {
            MustEqual(RegisterHotKey_(hWnd, id, modifiers, vk), true);
        }

        /// <summary>
        /// Splits a combined Keys value into modifiers and virtual key, registers it under a fresh
        /// id, and returns that id so the caller can later pass it to UnregisterHotKey with the
        /// same window handle.
        /// </summary>
        public static short RegisterHotKey(IntPtr hWnd, Keys key)
        {
            short id;

            // The shared counter is read and incremented inside the lock so concurrent callers
            // never receive the same id. Only the id assignment is locked, not the registration.
            // The short cast wraps from 32767 to -32768 in the default unchecked context.
            lock (_HotKeyIdLock)
            {
                id = _CurrentHotKeyId = (short)(_CurrentHotKeyId + 1);
            }

            RegisterHotKey(hWnd, id, GetKeyModifiers(key), GetVirtualKeyCode(key));

            return id;
        }

        /// <summary>
        /// Must be called with the same window handle and id that were used to register; the native
        /// result is checked against true.
        /// </summary>
        public static void UnregisterHotKey(IntPtr hWnd, int id)
        {
            MustEqual(UnregisterHotKey_(hWnd, id), true);
        }
        #endregion

        public static IntPtr GetFocus()
        {
            return GetFocus_();
        }

        /// <summary>
        /// Sends TBM_HIDEBUTTON with the command id in wParam and the hide flag converted to an
        /// IntPtr in lParam. The reply is converted back to bool through BooleanIntPtrConverter.
        /// </summary>
        public static bool Toolbar_HideButton(IntPtr hwnd, int buttonId, bool hide)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TBM.TBM_HIDEBUTTON, (IntPtr)buttonId, BooleanIntPtrConverter.To(hide)));
        }

        /// <summary>
        /// The property-sheet wrappers below each send one PSM message to the sheet window and
        /// convert the reply with IntPtrToInt32 where an int is returned. AddPage passes the page
        /// handle in lParam and leaves wParam zero.
        /// </summary>
        public static int PropSheet_AddPage(IntPtr hDlg, IntPtr hpage)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_ADDPAGE, IntPtr.Zero, hpage));
        }

        public static int PropSheet_Apply(IntPtr hDlg)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_APPLY, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>
        /// Posted rather than sent, so the int returned is PostMessage's own result, not a reply
        /// from the sheet, which handles the message later.
        /// </summary>
        public static int PropSheet_CancelToClose(IntPtr hDlg)
        {
            return IntPtrToInt32(PostMessage(hDlg, (uint)PSM.PSM_CANCELTOCLOSE, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>
        /// The changed page's window goes in wParam; PropSheet_UnChanged uses the same layout to
        /// reverse it.
        /// </summary>
        public static int PropSheet_Changed(IntPtr hDlg, IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_CHANGED, hwnd, IntPtr.Zero));
        }

        /// <summary>
        /// Also posted, so the return value only reflects whether the message was queued. The state
        /// goes in wParam and the mask in lParam.
        /// </summary>
        public static int PropSheet_EnableWizButtons(IntPtr hDlg, int dwState, int dwMask)
        {
            return IntPtrToInt32(PostMessage(hDlg, (uint)PSM.PSM_ENABLEWIZBUTTONS, (IntPtr)dwState, (IntPtr)dwMask));
        }

        public static IntPtr PropSheet_GetCurrentPageHwnd(IntPtr hDlg)
        {
            return SendMessage(hDlg, (uint)PSM.PSM_GETCURRENTPAGEHWND, IntPtr.Zero, IntPtr.Zero);
        }

        public static int PropSheet_GetResult(IntPtr hDlg)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_GETRESULT, IntPtr.Zero, IntPtr.Zero));
        }

        public static IntPtr PropSheet_GetTabControl(IntPtr hDlg)
        {
            return SendMessage(hDlg, (uint)PSM.PSM_GETTABCONTROL, IntPtr.Zero, IntPtr.Zero);
        }

        public static int PropSheet_HwndToIndex(IntPtr hDlg, IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_HWNDTOINDEX, hwnd, IntPtr.Zero));
        }

        /// <summary>
        /// The resource id travels in lParam with wParam zero, the reverse of IndexToId, which puts
        /// the index in wParam.
        /// </summary>
        public static int PropSheet_IdToIndex(IntPtr hDlg, int id)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_IDTOINDEX, IntPtr.Zero, (IntPtr)id));
        }

        public static IntPtr PropSheet_IndexToHwnd(IntPtr hDlg, int i)
        {
            return SendMessage(hDlg, (uint)PSM.PSM_INDEXTOHWND, (IntPtr)i, IntPtr.Zero);
        }

        public static int PropSheet_IndexToId(IntPtr hDlg, int i)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_INDEXTOID, (IntPtr)i, IntPtr.Zero));
        }

        /// <summary>
        /// Returns the raw reply unconverted, as the other handle-returning wrappers here do.
        /// </summary>
        public static IntPtr PropSheet_IndexToPage(IntPtr hDlg, int i)
        {
            return SendMessage(hDlg, (uint)PSM.PSM_INDEXTOPAGE, (IntPtr)i, IntPtr.Zero);
        }

        public static int PropSheet_InsertPage(IntPtr hDlg, int index, IntPtr hpage)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_INSERTPAGE, (IntPtr)index, hpage));
        }

        /// <summary>
        /// pMsg is forwarded in lParam; the sheet's reply is converted to bool, so a zero reply
        /// gives false.
        /// </summary>
        public static bool PropSheet_IsDialogMessage(IntPtr hDlg, IntPtr pMsg)
        {
            return BooleanIntPtrConverter.From(SendMessage(hDlg, (uint)PSM.PSM_ISDIALOGMESSAGE, IntPtr.Zero, pMsg));
        }

        public static int PropSheet_PageToIndex(IntPtr hDlg, IntPtr hpage)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_PAGETOINDEX, IntPtr.Zero, hpage));
        }

        /// <summary>
        /// Posted, so the button press happens after this call returns and the result says nothing
        /// about the press itself.
        /// </summary>
        public static int PropSheet_PressButton(IntPtr hDlg, int iButton)
        {
            return IntPtrToInt32(PostMessage(hDlg, (uint)PSM.PSM_PRESSBUTTON, (IntPtr)iButton, IntPtr.Zero));
        }

        public static int PropSheet_QuerySiblings(IntPtr hDlg, IntPtr wParam, IntPtr lParam)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_QUERYSIBLINGS, wParam, lParam));
        }

        public static int PropSheet_RebootSystem(IntPtr hDlg)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_REBOOTSYSTEM, IntPtr.Zero, IntPtr.Zero));
        }

        public static int PropSheet_RecalcPageSizes(IntPtr hDlg)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_RECALCPAGESIZES, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>
        /// Both index and page handle are passed, the index in wParam and the page in lParam.
        /// </summary>
        public static int PropSheet_RemovePage(IntPtr hDlg, int index, IntPtr hpage)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_REMOVEPAGE, (IntPtr)index, hpage));
        }

        public static int PropSheet_RestartWindows(IntPtr hDlg)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_RESTARTWINDOWS, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>
        /// Uses the SendMessage overload that accepts a string for lParam and the wide-character
        /// message variant; the button id goes in wParam.
        /// </summary>
        public static int PropSheet_SetButtonText(IntPtr hDlg, int dwButton, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETBUTTONTEXTW, (IntPtr)dwButton, lpszText));
        }

        /// <summary>
        /// The method takes hpage before index, but the message carries index in wParam and hpage
        /// in lParam.
        /// </summary>
        public static int PropSheet_SetCurSel(IntPtr hDlg, IntPtr hpage, int index)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETCURSEL, (IntPtr)index, hpage));
        }

        /// <summary>
        /// The id goes in lParam with wParam zero.
        /// </summary>
        public static int PropSheet_SetCurSelByID(IntPtr hDlg, int id)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETCURSELID, IntPtr.Zero, (IntPtr)id));
        }

        public static int PropSheet_SetFinishText(IntPtr hDlg, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETFINISHTEXTW, IntPtr.Zero, lpszText));
        }

        public static int PropSheet_SetHeaderSubTitle(IntPtr hDlg, int index, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETHEADERSUBTITLEW, (IntPtr)index, lpszText));
        }

        public static int PropSheet_SetHeaderTitle(IntPtr hDlg, int index, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETHEADERTITLEW, (IntPtr)index, lpszText));
        }

        public static int PropSheet_SetNextText(IntPtr hDlg, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETNEXTTEXTW, IntPtr.Zero, lpszText));
        }

        /// <summary>
        /// wStyle travels in wParam and the title text in lParam.
        /// </summary>
        public static int PropSheet_SetTitle(IntPtr hDlg, int wStyle, string lpszText)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_SETTITLEW, (IntPtr)wStyle, lpszText));
        }

        /// <summary>
        /// Posted with the flags in lParam and wParam zero; as with the other posted messages, the
        /// result reports only queuing.
        /// </summary>
        public static int PropSheet_SetWizButtons(IntPtr hDlg, int dwFlags)
        {
            return IntPtrToInt32(PostMessage(hDlg, (uint)PSM.PSM_SETWIZBUTTONS, IntPtr.Zero, (IntPtr)dwFlags));
        }

        /// <summary>
        /// dwFlag goes in wParam and dwButton in lParam; the message is posted, not sent.
        /// </summary>
        public static int PropSheet_ShowWizButtons(IntPtr hDlg, int dwFlag, int dwButton)
        {
            return IntPtrToInt32(PostMessage(hDlg, (uint)PSM.PSM_SHOWWIZBUTTONS, (IntPtr)dwFlag, (IntPtr)dwButton));
        }

        public static int PropSheet_UnChanged(IntPtr hDlg, IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hDlg, (uint)PSM.PSM_UNCHANGED, hwnd, IntPtr.Zero));
        }
        
        /// <summary>
        /// Brush handling    
        /// </summary>

        public static SafeHandle CreatePatternBrush(SafeHandle hBitmap)
        {
            // Rejects null before DangerousGetHandle is used. The bitmap handle is passed as is,
            // and its wrapper is not modified here.
            if (hBitmap == null)
            {
                throw new ArgumentNullException("hBitmap");
            }

            // A zero brush handle is checked by MustNotEqual before the handle is wrapped. The
            // second argument to SafeBrushHandle is true here, whereas GetSysColorBrush passes
            // false.
            var result = MustNotEqual(CreatePatternBrush(hBitmap.DangerousGetHandle()), IntPtr.Zero);

            return new SafeBrushHandle(result, true);
        }

        /// <summary>
        /// Builds the native brush through CreateSolidBrushPtr, which converts the Color to a
        /// COLORREF, and wraps it with the same second argument as CreatePatternBrush.
        /// </summary>
        public static SafeHandle CreateSolidBrush(Color color)
        {
            return new SafeBrushHandle(CreateSolidBrushPtr(color), true);
        }

        public static IntPtr CreateSolidBrushPtr(Color color)
        {
            return MustNotEqual(CreateSolidBrush_((COLORREF)color), IntPtr.Zero);
        }

        public static Point GetBrushOrgEx(SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            POINT point;

            // The native call fills point through an out parameter; only a true result is
            // accepted, and the POINT is then cast to a Drawing.Point.
            MustEqual(GetBrushOrgEx(hDC.DangerousGetHandle(), out point), true);

            return (Point)point;
        }

        public static SafeHandle GetSysColorBrush(COLOR color)
        {
            var result = MustNotEqual(GetSysColorBrush_(color), IntPtr.Zero);
            
            return new SafeBrushHandle(result, false);
        }

        /// <summary>
        /// Unlike GetSysColorBrush, this returns the native result as is, so a zero handle is
        /// passed back without any check.
        /// </summary>
        public static IntPtr GetSysColorBrushPtr(COLOR color)
        {
            return GetSysColorBrush_(color);
        }

        public static void SetBrushOrgEx(SafeHandle hDC, int xOrg, int yOrg)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            POINT point;

            // The previous origin written to point is discarded; only success of the call is
            // checked.
            MustEqual(SetBrushOrgEx(hDC.DangerousGetHandle(), xOrg, yOrg, out point), true);
        }

        /// <summary>
        /// MAKELANGID(0, 0x02) is 0x02 &lt;&lt; 10 = 0x0800, and MAKELCID with sort id 0 leaves it
        /// unchanged, so LocaleSystemDefault is also 0x0800. LangUserDefault likewise works out to
        /// 0x0400.
        /// </summary>
        public static int LangSystemDefault { get { return MAKELANGID(0, 0x02); } }
        public static int LangUserDefault { get { return MAKELANGID(0, 0x01); } }

        public static int LocaleSystemDefault { get { return MAKELCID(LangSystemDefault, 0); } }
        public static int LocaleUserDefault { get { return MAKELCID(LangUserDefault, 0); } }

        /// <summary>
        /// Same pattern with the sublanguage in the upper bits: 0x03, 0x04 and 0x05 give 0x0C00,
        /// 0x1000 and 0x1400, and LocaleNeutral gives 0.
        /// </summary>
        public static int LocaleCustomDefault { get { return MAKELCID(MAKELANGID(0, 0x03), 0); } }
        public static int LocaleCustomUnspecified { get { return MAKELCID(MAKELANGID(0, 0x04), 0); } }
        public static int LocaleCustomUIDefault { get { return MAKELCID(MAKELANGID(0, 0x05), 0); } }
        public static int LocaleNeutral { get { return MAKELCID(MAKELANGID(0, 0x00), 0); } }
        public static int LocaleInvariant { get { return MAKELCID(MAKELANGID(LANG_INVARIANT, 0), 0); } }

        /// <summary>
        /// Places the sort id in bits 16 and up and the 16-bit language id below it. Each part is
        /// truncated to ushort first, so MAKELCID(0x0123, 1) is 0x10123.
        /// </summary>
        public static int MAKELCID(int lgid, int srtid)
        {
            return ((ushort)(srtid) << 16) | ((ushort)(lgid));
        }

        /// <summary>
        /// The sublanguage is shifted left 10 and the result truncated to 16 bits, so sublanguage
        /// values above 63 lose their high bits. The primary id is not masked to 10 bits, so values
        /// of 0x400 or more overlap the sublanguage bits.
        /// </summary>
        public static int MAKELANGID(int p, int s)
        {
            return (ushort)(((ushort)(s)) << 10) | (ushort)(p);
        }

        /// <summary>
        /// Inverse of MAKELANGID: 0x0809 gives primary 0x009 here and sublanguage 0x02 from
        /// SUBLANGID.
        /// </summary>
        public static int PRIMARYLANGID(int lgid)
        {
            return (ushort)(lgid) & 0x3ff;
        }

        public static int SUBLANGID(int lgid)
        {
            return (ushort)(lgid) >> 10;
        }

        /// <summary>
        /// The version is shifted to bit 20 after the LCID is built. MAKESORTLCID(0x0123, 1, 2) is
        /// 0x210123, from which SORTIDFROMLCID returns 1, SORTVERSIONFROMLCID returns 2, and
        /// LANGIDFROMLCID returns 0x0123.
        /// </summary>
        public static int MAKESORTLCID(int lgid, int srtid, int ver)
        {
            return MAKELCID(lgid, srtid) | ((ushort)(ver)) << 20;
        }

        /// <summary>
        /// Reads only the four bits at 16–19, so larger sort ids stored by MAKELCID are cut to
        /// their low nibble.
        /// </summary>
        public static int SORTIDFROMLCID(int lcid)
        {
            return (ushort)((lcid >> 16) & 0xf);
        }

        public static int SORTVERSIONFROMLCID(int lcid)
        {
            return (ushort)((lcid >> 20) & 0xf);
        }

        public static int LANGIDFROMLCID(int lcid)
        {
            return (ushort)(lcid);
        }

        #region "Localization"

        /// <summary>
        /// Returns the value for the specified type for the user's current locale setting.
        /// </summary>
        /// <param name="localeId">Id of the locale to query</param>
        /// <param name="type">The type to retrieve.</param>
        /// <returns>The value of the specified locale type.</returns>
        public static string GetLocaleInfo(int localeId, LOCALE type)
        {
            // A 256-character buffer caps the value that can be returned; a zero result from the
            // native call is checked by MustNotEqual.
            StringBuilder sb = new StringBuilder(256);

            var result = MustNotEqual(GetLocaleInfo(localeId, type, sb, sb.Capacity), 0);

            // The returned count is treated as including the terminating null, so one is dropped.
            // For a value of "abc" the call returns 4 and Substring(0, 3) yields "abc".
            return sb.ToString().Substring(0, result - 1);
        }

        /// <summary>
        /// Reads for the culture's LCID, so the result depends on the LCID the CultureInfo reports,
        /// not on its name.
        /// </summary>
        public static string GetLocaleInfo(CultureInfo culture, LOCALE type)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return GetLocaleInfo(culture.LCID, type);
        }

        /// <summary>
        /// Returns the default locale identifier for the current user.
        /// </summary>
        [Obsolete("Use: System.Globalization.CultureInfo.CurrentCulture.LCID", true)]
        public static int GetUserDefaultLCID()
        {
            return CultureInfo.CurrentCulture.LCID;
        }

        /// <summary>
        /// Targets the LCID of CultureInfo.InstalledUICulture, whereas the user variant below uses
        /// the calling thread's CurrentCulture. Both reject null and empty values before any native
        /// call.
        /// </summary>
        public static void EnsureSystemDefaultLocationInfo(LOCALE type, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == String.Empty)
            {
                throw new ArgumentException("Value is empty", "value");
            }

            int localeId = CultureInfo.InstalledUICulture.LCID;

            EnsureLocationInfo(localeId, type, value);
        }

        public static void EnsureUserDefaultLocationInfo(LOCALE type, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == String.Empty)
            {
                throw new ArgumentException("Value is empty", "value");
            }

            EnsureLocationInfo(CultureInfo.CurrentCulture.LCID, type, value);
        }

        /// <summary>
        /// The locale must pass IsValidLocale with LCID_INSTALLED before it is read, so an
        /// uninstalled locale fails before any read or write. The comparison is an ordinal string
        /// inequality, so values that differ only in case are rewritten.
        /// </summary>
        static void EnsureLocationInfo(int localeId, LOCALE type, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == String.Empty)
            {
                throw new ArgumentException("Value is empty", "value");
            }

            MustEqual(IsValidLocale(localeId, LCIDF.LCID_INSTALLED), true);
            var inUse = GetLocaleInfo(localeId, type);

            // The value is written only when the current value differs, including when it is
            // empty. An equal one causes no write and no broadcast.
            if (inUse != value)
            {
                SetLocaleInfo(localeId, type, value);
            }
        }

        internal static bool IsValidLocale(int localeId, LCIDF flags)
        {
            return IsValidLocale_(localeId, flags);
        }

        public static bool IsValidLocale(CultureInfo culture, LCIDF flags)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return IsValidLocale(culture.LCID, flags);
        }

        /// <summary>
        /// Write and broadcast happen in this order, and the broadcast is reached only after
        /// MustEqual accepts the native result, so other windows are told of a change only after it
        /// is stored.
        /// </summary>
        public static void SetLocaleInfo(int localeId, LOCALE type, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == String.Empty)
            {
                throw new ArgumentException("Value is empty", "value");
            }

            MustEqual(SetLocaleInfo_(localeId, type, value), true);
            SendBroadcastMessage(WM.WININICHANGE);
        }

        /// <summary>
        /// Validates the culture and value, then delegates to the LCID overload, which checks the
        /// value again and broadcasts.
        /// </summary>
        public static void SetLocaleInfo(CultureInfo culture, LOCALE type, string value)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value == String.Empty)
            {
                throw new ArgumentException("Value is empty", "value");
            }

            SetLocaleInfo(culture.LCID, type, value);
        }

        #endregion

        #region DC Functions

        /// <summary>
        /// No window handle is passed (IntPtr.Zero), and the optional lParam handle goes through
        /// GetHandleOrZero. Any result other than DISP.CHANGE_SUCCESSFUL is passed to MustEqual as
        /// a mismatch.
        /// </summary>
        public static void ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, CDS flags, SafeHandle lParam)
        {
            MustEqual(ChangeDisplaySettingsEx(deviceName, ref devMode, IntPtr.Zero, flags, GetHandleOrZero(lParam)), DISP.CHANGE_SUCCESSFUL);
        }

        /// <summary>
        /// The source DC goes through GetHandleOrZero rather than a null check. The new memory DC
        /// is wrapped with both flags true, as CreateDC does.
        /// </summary>
        public static SafeHandle CreateCompatibleDC(SafeHandle hDC)
        {
            var result = MustNotEqual(CreateCompatibleDC(GetHandleOrZero(hDC)), IntPtr.Zero);

            return new SafeDcHandle(result, true, true);
        }

        public static SafeHandle CreateDC(string driver, string device, ref DEVMODE devMode)
        {
            // The output argument is passed as null; the DEVMODE is passed by reference to the
            // native call.
            var result = MustNotEqual(CreateDC_(driver, device, null, ref devMode), IntPtr.Zero);

            return new SafeDcHandle(result, true, true);
        }

        public static void DeleteBrush(SafeHandle hBrush)
        {
            // Unlike DeleteFont, there is no null check, so a null argument fails at
            // DangerousGetHandle. DeleteObject's result must be true.
            MustEqual(DeleteObject(hBrush.DangerousGetHandle()), true);
        }

        public static void DeleteFont(SafeHandle hfont)
        {
            if (hfont == null)
            {
                throw new ArgumentNullException("hfont");
            }

            MustEqual(DeleteObject(hfont.DangerousGetHandle()), true);
        }

        public static void DeletePen(SafeHandle hPen)
        {
            MustEqual(DeleteObject(hPen.DangerousGetHandle()), true);
        }

        /// <summary>
        /// The bool is returned without a check so callers can step devNum upward until it comes
        /// back false to end the enumeration; EnumDisplaySettings is used the same way.
        /// </summary>
        public static bool EnumDisplayDevices(string devName, uint devNum, ref DISPLAY_DEVICE displayDevice, DISPLAY_DEVICE_STATE flags)
        {
            return EnumDisplayDevices_(devName, devNum, ref displayDevice, flags);
        }

        public static bool EnumDisplaySettings(string deviceName, DEVMODE_ENUM modeNum, ref DEVMODE devMode)
        {
            return EnumDisplaySettings_(deviceName, modeNum, ref devMode);
        }

        public static SafeHandle GetCurrentObject(SafeHandle hDC, OBJ objectType)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            // The object returned is the one currently selected into the DC. It is wrapped with
            // false, the same flag used for stock objects.
            var result = MustNotEqual(GetCurrentObject(hDC.DangerousGetHandle(), objectType), IntPtr.Zero);

            return new SafeObjectHandle(result, false);
        }

        public static SafeHandle GetDC(IntPtr hWnd)
        {
            // Passing IntPtr.Zero, as GetDC() does, gives the DC for the whole screen. The window
            // handle is passed to SafeDcHandle together with the DC.
            var result = MustNotEqual(GetDC_(hWnd), IntPtr.Zero);

            return new SafeDcHandle(result, hWnd, true);
        }

        public static SafeHandle GetDC(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            // GetHdc leaves the Graphics unusable for drawing until ReleaseHdc is called on it.
            // The Graphics is handed to SafeGraphicsDcHandle along with the handle.
            var result = MustNotEqual(graphics.GetHdc(), IntPtr.Zero);

            return new SafeGraphicsDcHandle(result, graphics, true);
        }

        public static SafeHandle GetDC()
        {
            return GetDC(IntPtr.Zero);
        }

        public static SafeDcHandle GetDCEx(IntPtr hWnd, SafeHandle clipRegionHandle, DCX flags)
        {
            var result = MustNotEqual(GetDCEx_(hWnd, GetHandleOrZero(clipRegionHandle), flags), IntPtr.Zero);

            return new SafeDcHandle(result, hWnd, true);
        }

        public static SafeDcHandle GetDCEx(IntPtr hWnd, IntPtr hRegion, DCX flags)
        {
            var result = MustNotEqual(GetDCEx_(hWnd, hRegion, flags), IntPtr.Zero);

            return new SafeDcHandle(result, hWnd, true);
        }

        /// <summary>
        /// Returns an unwrapped handle after the zero check, so nothing releases the DC for the
        /// caller.
        /// </summary>
        public static IntPtr GetDCExPtr(IntPtr hWnd, IntPtr hRegion, DCX flags)
        {
            return MustNotEqual(GetDCEx_(hWnd, hRegion, flags), IntPtr.Zero);
        }

        public static int GetDeviceCaps(SafeHandle hDC, DEVICE_CAPS index)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            return GetDeviceCaps(GetHandleOrZero(hDC), index);
        }

        /// <summary>
        /// Reads both axes from a temporary screen DC, which the using block disposes once the
        /// values are read.
        /// </summary>
        public static Size GetDpi()
        {
            Size result;
            
            using (var hDc = GetDC())
            {
                result = GetDpi(hDc);
            }

            return result;
        }

        public static Size GetDpi(IntPtr hDC)
        {
            var dpiX = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSX);
            var dpiY = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSY);

            return new Size(dpiX, dpiY);
        }

        public static Size GetDpi(SafeHandle hDC)
        {
            return GetDpi(GetHandleOrZero(hDC));
        }

        public static int GetDpiY()
        {
            int result;
            
            using (var hDc = GetDC())
            {
                result = GetDpiY(hDc);
            }

            return result;
        }

        /// <summary>
        /// A null handle falls back to the screen DC. Invalid handles are not rejected here, unlike
        /// GetDeviceCaps(SafeHandle).
        /// </summary>
        public static int GetDpiY(SafeHandle hDC)
        {
            int result;

            if (hDC == null)
            {
                // GetDpiY() passes its non-null SafeHandle back into this overload, so it takes
                // the else branch and does not recurse again.
                result = GetDpiY();
            }
            else
            {
                result = GetDeviceCaps(hDC.DangerousGetHandle(), DEVICE_CAPS.LOGPIXELSY);
            }

            return result;
        }

        public static int GetDpiY(IntPtr hDC)
        {
            int result;

            // IntPtr.Zero also means "use the screen" here, through the same parameterless
            // fallback.
            if (hDC == IntPtr.Zero)
            {
                result = GetDpiY();
            }
            else
            {
                result = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSY);
            }

            return result;
        }

        public static LAYOUT GetLayout(SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            // LAYOUT.ERROR is the only rejected value; any other layout flags are returned as
            // read.
            return MustNotEqual(GetLayout(GetHandleOrZero(hDC)), LAYOUT.ERROR);
        }

        public static void GetObject(IntPtr hGdiObj, int bufferSize, IntPtr hBuffer)
        {
            // The native call returns the number of bytes written; zero is treated as failure. The
            // buffer must hold at least bufferSize bytes.
            MustNotEqual(GetObject_(hGdiObj, bufferSize, hBuffer), 0);
        }

        public static void GetObject(IntPtr hGdiObj, int bufferSize, ref int hBuffer)
        {
            MustNotEqual(GetObject_(hGdiObj, bufferSize, ref hBuffer), 0);
        }

        public static void GetObject(SafeHandle hGdiObj, int bufferSize, SafeHandle hBuffer)
        {
            if (hGdiObj == null)
            {
                throw new ArgumentNullException("hGdiObj");
            }

            if (hGdiObj.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hGdiObj");
            }

            GetObject(hGdiObj.DangerousGetHandle(), bufferSize, GetHandleOrZero(hBuffer));
        }

        /// <summary>
        /// Picks the managed structure from the object's type and, for bitmaps and pens, from the
        /// byte size GDI reports. Palettes, regions, DCs, metafiles and color spaces throw
        /// NotSupportedException, and unknown types throw InvalidOperationException.
        /// </summary>
        public static object GetObject(SafeHandle hGdiObj)
        {
            if (hGdiObj == null)
            {
                throw new ArgumentNullException("hGdiObj");
            }

            if (hGdiObj.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hGdiObj");
            }

            object result;

            switch (GetObjectType(hGdiObj))
            {
                case OBJ.BITMAP:
                    {
                        int size = GetObjectSize(hGdiObj);

                        // The size chooses between the plain bitmap layout and the DIB-section
                        // layout; any other size throws rather than reading a mismatched
                        // structure.
                        if (size == Marshal.SizeOf(typeof(BITMAP)))
                        {
                            result = GetObject<BITMAP>(hGdiObj);
                        }
                        else if (size == Marshal.SizeOf(typeof(DIBSECTION)))
                        {
                            result = GetObject<DIBSECTION>(hGdiObj);
                        }
                        else
                        {
                            throw new InvalidOperationException("Invalid size returned for bitmap object");
                        }
                    }
                    break;

                case OBJ.BRUSH:
                    result = GetObject<LOGBRUSH>(hGdiObj);
                    break;

                case OBJ.FONT:
                    result = GetObject<LOGFONT>(hGdiObj);
                    break;

                case OBJ.PAL:
                    throw new NotSupportedException();

                case OBJ.PEN:
                    {
                        int size = GetObjectSize(hGdiObj);

                        // A size matching LOGPEN reads the simple layout; every other size is read
                        // as EXTLOGPEN, as for OBJ.EXTPEN.
                        if (size == Marshal.SizeOf(typeof(LOGPEN)))
                        {
                            result = GetObject<LOGPEN>(hGdiObj);
                        }
                        else
                        {
                            result = GetObject<EXTLOGPEN>(hGdiObj);
                        }
                    }
                    break;

                case OBJ.REGION:
                    throw new NotSupportedException();

                case OBJ.DC:
                    throw new NotSupportedException();

                case OBJ.METADC:
                    throw new NotSupportedException();

                case OBJ.MEMDC:
                    throw new NotSupportedException();

                case OBJ.METAFILE:
                    throw new NotSupportedException();

                case OBJ.EXTPEN:
                    result = GetObject<EXTLOGPEN>(hGdiObj);
                    break;

                case OBJ.ENHMETADC:
                    throw new NotSupportedException();

                case OBJ.ENHMETAFILE:
                    throw new NotSupportedException();

                case OBJ.COLORSPACE:
                    throw new NotSupportedException();

                default:
                    throw new InvalidOperationException();
            }

            return result;
        }

        /// <summary>
        /// Allocates an unmanaged buffer sized exactly to T, lets GDI fill it, and copies it into a
        /// managed T. The copy must happen inside the using block, because the buffer is disposed
        /// when it ends.
        /// </summary>
        public static T GetObject<T>(IntPtr hGdiObj)
        {
            T result;

            using (var hBuffer = Alloc<T>())
            {
                GetObject(hGdiObj, Marshal.SizeOf(typeof(T)), hBuffer.DangerousGetHandle());
                result = MarshalSafe.ToStruct<T>(hBuffer);
            }

            return result;
        }

        public static T GetObject<T>(SafeHandle hGdiObj)
        {
            if (hGdiObj == null)
            {
                throw new ArgumentNullException("hGdiObj");
            }

            if (hGdiObj.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hGdiObj");
            }

            return GetObject<T>(hGdiObj.DangerousGetHandle());
        }

        /// <summary>
        /// Asking with a zero size and no buffer returns the byte size the object needs. That size
        /// drives the bitmap and pen choices in GetObject(SafeHandle).
        /// </summary>
        public static int GetObjectSize(IntPtr hGdiObj)
        {
            return MustNotEqual(GetObject_(hGdiObj, 0, IntPtr.Zero), 0);
        }

        public static int GetObjectSize(SafeHandle hGdiObj)
        {
            if (hGdiObj == null)
            {
                throw new ArgumentNullException("hGdiObj");
            }

            if (hGdiObj.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hGdiObj");
            }

            return GetObjectSize(hGdiObj.DangerousGetHandle());
        }

        /// <summary>
        /// Zero is treated as failure; any nonzero OBJ value, including ones without a case in
        /// GetObject, is returned.
        /// </summary>
        public static OBJ GetObjectType(IntPtr hGdiObj)
        {
            return MustNotEqual(GetObjectType_(hGdiObj), (OBJ)0);
        }

        public static OBJ GetObjectType(SafeHandle hGdiObj)
        {
            if (hGdiObj == null)
            {
                throw new ArgumentNullException("hGdiObj");
            }

            if (hGdiObj.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hGdiObj");
            }

            return GetObjectType(hGdiObj.DangerousGetHandle());
        }

        /// <summary>
        /// The cast assumes each StockBrush value has the same number as its StockObject
        /// counterpart; GetStockFont and GetStockPen rely on the same numbering.
        /// </summary>
        public static SafeHandle GetStockBrush(StockBrush pen)
        {
            return GetStockObject((StockObject)pen);
        }

        public static SafeHandle GetStockFont(StockFont font)
        {
            return GetStockObject((StockObject)font);
        }

        public static SafeHandle GetStockObject(StockObject type)
        {
            // Wrapped with false, the same flag GetCurrentObject uses.
            var result = MustNotEqual(GetStockObject_(type), IntPtr.Zero);

            return new SafeObjectHandle(result, false);
        }

        internal static IntPtr GetStockObjectPtr(StockObject type)
        {
            return MustNotEqual(GetStockObject_(type), IntPtr.Zero);
        }

        public static SafeHandle GetStockPen(StockPen pen)
        {
            return GetStockObject((StockObject)pen);
        }

        public static void ResetDC(IntPtr hDC, ref DEVMODE devMode)
        {
            // The native call returns the DC it reset, so success means the result equals the
            // handle passed in.
            MustEqual(ResetDC_(hDC, ref devMode), hDC);
        }

        public static void ResetDC(SafeHandle hDC, ref DEVMODE devMode)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            ResetDC(hDC.DangerousGetHandle(), ref devMode);
        }

        /// <summary>
        /// The saved-state number is returned without a check, so a zero result reaches the caller
        /// unchanged.
        /// </summary>
        public static int SaveDC(IntPtr hDC)
        {
            return SaveDC_(hDC);
        }

        public static int SaveDC(SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            return SaveDC(hDC.DangerousGetHandle());
        }

        public static SafeHandle SelectBrush(SafeHandle hDc, SafeHandle hBrush)
        {
            return SelectObject(hDc, hBrush);
        }

        public static SafeHandle SelectFont(SafeHandle hDc, SafeHandle hFont)
        {
            return SelectObject(hDc, hFont);
        }

        /// <summary>
        /// Creates a native font from font and selects it. The returned wrapper holds the
        /// previously selected font plus an action that deletes the created handle. The previous
        /// font should be reselected before that action runs, since deleting a font still selected
        /// into a DC fails DeleteFont's check. Debug.Print only runs in DEBUG builds.
        /// </summary>
        public static SafeHandle SelectFont(SafeHandle hDc, System.Drawing.Font font)
        {
            var hFont = GetFontHandle(font);

            return new WrappedSafeHandle(SelectFont(hDc, hFont),
                                         null,  /* We Don't want to re-select DC objects, we just want the delete guards */
                                         () =>
                                             {
                                                 Debug.Print("Deleting font created with Font {0}", font);
                                                 DeleteFont(hFont);
                                             });
        }

        /// <summary>
        /// The native call returns the object previously selected, which is zero on failure, so a
        /// successful call always yields the handle to restore later.
        /// </summary>
        public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
        {
            return MustNotEqual(SelectObject_(hDC, hObject), IntPtr.Zero);
        }

        public static SafeHandle SelectObject(SafeHandle hDC, SafeHandle hObject)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            if (hObject == null)
            {
                throw new ArgumentNullException("hObject");
            }

            if (hObject.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hObject");
            }

            // The previously selected object is returned in a SafeNoCleanupNecessaryHandle so that
            // passing it back through SelectObject can restore the DC's earlier state.
            return new SafeNoCleanupNecessaryHandle(SelectObject(GetHandleOrZero(hDC), GetHandleOrZero(hObject)));
        }

        public static IntPtr SelectObject(SafeHandle hDC, IntPtr hObject)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }

            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }

            return SelectObject(GetHandleOrZero(hDC), hObject);
        }

        public static SafeHandle SelectPen(SafeHandle hDc, SafeHandle hPen)
        {
            return SelectObject(hDc, hPen);
        }

        /// <summary>
        /// Returns the layout that was in effect before the call; LAYOUT.ERROR is rejected by
        /// MustNotEqual.
        /// </summary>
        public static LAYOUT SetLayout(IntPtr hDC, LAYOUT layout)
        {
            return MustNotEqual(SetLayout_(hDC, layout), LAYOUT.ERROR);
        }
        #endregion
    }
}
