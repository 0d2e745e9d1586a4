/*
 * Managed helpers over Win32 window messages and native calls for edit and button controls,
 * keyboard hooks, critical sections, message queues, ICMP echo, the GPS intermediate driver,
 * service lookup, socket connects and system queries. Control helpers build each message's wParam
 * and lParam and route them through private Edit_SNDMSG and Button_SNDMSG wrappers around
 * SendMessage. Style setters read the window style, flip bits and write the whole style back.
 * Calls that take structures fill them in managed code or in memory from Alloc inside using
 * blocks, and read the results back before that memory is disposed. Results are checked by the
 * Must helpers in the throwing variants, while the Try variants report failure through their bool
 * return instead.
 */
namespace System.Native
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Native.Synchronization;
    using System.Native.WindowsCE;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Contains native functions for use by other classes in this assembly.
    /// </summary>
    public static partial class Win32
    {
        #region EDIT

        /// <summary>
        /// Reads the edit control's window style and tests only the password bit; the other style
        /// getters in this region work the same way with their own bit.
        /// </summary>
        public static bool Edit_GetIsPassword(IntPtr hwndCtl)
        {
            ES style = Edit_GetStyle(hwndCtl);
            return (style & ES.PASSWORD) != 0;
        }

        public static bool Edit_GetIsReadOnly(IntPtr hwndCtl)
        {
            ES style = Edit_GetStyle(hwndCtl);
            return (style & ES.READONLY) != 0;
        }

        /// <summary>
        /// The line argument is a line number, while EM_LINELENGTH expects a character index, so
        /// Edit_LineIndex first turns the line into the index of its first character before asking
        /// for the length.
        /// </summary>
        public static string Edit_GetLine(IntPtr hwndCtl, int line)
        {
            // The buffer is sized to the line length, which is passed in its first word, and the
            // result is cut to the number of characters the message copied.
            int length = Edit_LineLength(hwndCtl, Edit_LineIndex(hwndCtl, line));
            // For a line of 5 characters the capacity is 6, and the appended char with value 5 is
            // the size word that EM_GETLINE reads before copying.
            StringBuilder buffer = new StringBuilder(length + 1);
            buffer.Append((char)length);
            int copied = Edit_SNDMSG(hwndCtl, EM.GETLINE, line, buffer);
            return buffer.ToString(0, Math.Min(copied, buffer.Length));
        }

        public static int Edit_GetLineCount(IntPtr hwndCtl)
        {
            return Edit_SNDMSG(hwndCtl, EM.GETLINECOUNT, null, null);
        }

        /// <summary>
        /// Both margin flags are sent, and the returned int carries the left margin in its low word
        /// and the right margin in its high word, the same packing Edit_SetMargins builds.
        /// </summary>
        public static int Edit_GetMargins(IntPtr hwndCtl)
        {
            return Edit_SNDMSG(hwndCtl, EM.GETMARGINS, (uint)(EC.LEFTMARGIN | EC.RIGHTMARGIN), null);
        }

        public static bool Edit_GetModify(IntPtr hwndCtl)
        {
            int retval = Edit_SNDMSG(hwndCtl, EM.GETMODIFY, null, null);
            return retval != 0;
        }

        public static bool Edit_GetNoHideSelection(IntPtr hwndCtl)
        {
            ES style = Edit_GetStyle(hwndCtl);
            return (style & ES.NOHIDESEL) != 0;
        }

        /// <summary>
        /// The returned int is narrowed to a char; a result of zero gives '\0'.
        /// </summary>
        public static char Edit_GetPasswordChar(IntPtr hwndCtl)
        {
            return (char)Edit_SNDMSG(hwndCtl, EM.GETPASSWORDCHAR, null, null);
        }

        /// <summary>
        /// The x coordinate comes from the low word and y from the high word of the result, so
        /// 0x00140008 gives the point (8, 20).
        /// </summary>
        public static Point Edit_GetPosFromCharIndex(IntPtr hwndCtl, int index)
        {
            int retval = Edit_SNDMSG(hwndCtl, EM.POSFROMCHAR, index, null);
            return new Point(LOWORD(retval), HIWORD(retval));
        }

        public static Rectangle Edit_GetRect(IntPtr hwndCtl)
        {
            using (var lprc = Alloc<RECT>())
            {
                Edit_SNDMSG(hwndCtl, EM.GETRECT, null, lprc);
                return (Rectangle)lprc.ToStruct<RECT>();
            }
        }

        /// <summary>
        /// Gets the current selection range.
        /// </summary>
        /// <param name="hwndCtl">The <see cref="TextBox"/> control.</param>
        /// <returns>The current selection range
        /// <list type="bullet">
        ///   <item>The low word is the starting character position of the current selection.</item>
        ///   <item>The high word is the position of the first nonselected character after the end of the
        ///     selection.</item>
        /// </list>
        /// </returns>
        public static int Edit_GetSel(IntPtr hwndCtl)
        {
            // Callers split the packed result with LOWORD and HIWORD, as Edit_GetSelText does.
            return Edit_SNDMSG(hwndCtl, EM.GETSEL, null, null);
        }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <param name="value">The <see cref="TextBox"/> control.</param>
        /// <returns>The currently selected text.</returns>
        public static string Edit_GetSelText(Control value)
        {
            return Edit_GetSelText(value.Handle);
        }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <param name="hwndCtl">The <see cref="TextBox"/> control.</param>
        /// <returns>The currently selected text.</returns>
        public static string Edit_GetSelText(IntPtr hwndCtl)
        {
            // The packed selection is cast to uint before splitting, so the high word is taken
            // from an unsigned value.
            int start_end = Edit_GetSel(hwndCtl);
            int start = LOWORD((uint)start_end);
            int end = HIWORD((uint)start_end);
            string text = Edit_GetText(hwndCtl);
            // The selection is cut from the full window text: start 3 and end 7 give Substring(3,
            // 4); an empty selection with start equal to end gives an empty string.
            return text.Substring(start, end - start);
        }

        private static ES Edit_GetStyle(IntPtr hwndCtl)
        {
            // The whole window style is reinterpreted as ES flags, so window-level bits travel
            // with it and are written back unchanged by Edit_SetStyle.
            return (ES)GetWindowStyle(hwndCtl);
        }

        public static string Edit_GetText(IntPtr hwndCtl)
        {
            return GetWindowText(hwndCtl);
        }

        public static void Edit_LimitText(IntPtr hwndCtl, int cchMax)
        {
            Edit_SNDMSG(hwndCtl, EM.LIMITTEXT, cchMax, null);
        }

        public static int Edit_LineFromChar(IntPtr hwndCtl, int ich)
        {
            return Edit_SNDMSG(hwndCtl, EM.LINEFROMCHAR, ich, null);
        }

        public static int Edit_LineIndex(IntPtr hwndCtl, int line)
        {
            return Edit_SNDMSG(hwndCtl, EM.LINEINDEX, line, null);
        }

        public static int Edit_LineLength(IntPtr hwndCtl, int line)
        {
            return Edit_SNDMSG(hwndCtl, EM.LINELENGTH, line, null);
        }

        /// <summary>
        /// Sets the selected text.
        /// </summary>
        /// <param name="hwndCtl">The <see cref="TextBox"/> control.</param>
        /// <param name="lpszReplace">The replacement string.</param>
        public static void Edit_ReplaceSel(IntPtr hwndCtl, string lpszReplace)
        {
            Edit_SNDMSG(hwndCtl, EM.REPLACESEL, null, lpszReplace);
        }

        public static void Edit_Scroll(IntPtr hwndCtl, int dv, int dh)
        {
            // The message takes the horizontal amount in wParam and the vertical amount in lParam,
            // so dh and dv are passed in the reverse order of this method's parameters.
            Edit_SNDMSG(hwndCtl, EM.LINESCROLL, dh, dv);
        }

        public static bool Edit_ScrollCaret(IntPtr hwndCtl)
        {
            int retval = Edit_SNDMSG(hwndCtl, EM.SCROLLCARET, null, null);
            return retval != 0;
        }

        public static void Edit_SetAcceptDigitsOnly(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);

            // http://msdn.microsoft.com/en-us/library/aa465154.aspx
            // Check undocumented style value in winuser.h (0x2000)
            style = value ? style | (ES)0x2000 : style & ~(ES)0x2000;

            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetAutoHScroll(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            // Read-modify-write: only the AUTOHSCROLL bit changes and every other style bit is
            // preserved; the other bool style setters follow the same pattern.
            style = value ? style | ES.AUTOHSCROLL : style & ~ES.AUTOHSCROLL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetAutoVScroll(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.AUTOVSCROLL : style & ~ES.AUTOVSCROLL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetCharacterCasing(IntPtr hwndCtl, CharacterCasing value)
        {
            // Both casing bits are cleared first, then at most one is set; CharacterCasing.Normal
            // adds 0, leaving neither bit set.
            ES p = Edit_GetStyle(hwndCtl) & ~ES.LOWERCASE & ~ES.UPPERCASE | (value == CharacterCasing.Lower ? ES.LOWERCASE : (value == CharacterCasing.Upper ? ES.UPPERCASE : 0));
            Edit_SetStyle(hwndCtl, p);
        }

        public static void Edit_SetHorizontalAlignment(IntPtr hwndCtl, HorizontalAlignment value)
        {
            // Both alignment bits are cleared before one is added; Left adds 0, so neither RIGHT
            // nor CENTER remains.
            ES p = Edit_GetStyle(hwndCtl) & ~ES.RIGHT & ~ES.CENTER | (value == HorizontalAlignment.Right ? ES.RIGHT : (value == HorizontalAlignment.Center ? ES.CENTER : 0));
            Edit_SetStyle(hwndCtl, p);
        }

        public static void Edit_SetIsMultiLine(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.MULTILINE : style & ~ES.MULTILINE;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetIsPassword(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.PASSWORD : style & ~ES.PASSWORD;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetIsReadOnly(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.READONLY : style & ~ES.READONLY;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetMargins(IntPtr hwndCtl, byte? left, byte? right)
        {
            // When neither margin is given no message is sent at all, because an empty flag set
            // would change nothing.
            if (left != null || right != null)
            {
                EC lamFlags = 0;
                if (left != null)
                {
                    lamFlags |= EC.LEFTMARGIN;
                }

                if (right != null)
                {
                    lamFlags |= EC.RIGHTMARGIN;
                }

                // Only the flags for supplied margins are set, so the zero filled in for a missing
                // margin by GetValueOrDefault is ignored by the control. Left is the low word and
                // right the high word: left 4 and right 8 give 0x00080004.
                Edit_SNDMSG(hwndCtl, EM.SETMARGINS, (uint)lamFlags, MAKELPARAM(left.GetValueOrDefault(), right.GetValueOrDefault()));
            }
        }

        public static void Edit_SetModify(IntPtr hwndCtl, bool fModified)
        {
            Edit_SNDMSG(hwndCtl, EM.SETMODIFY, fModified ? 1 : 0, null);
        }

        public static void Edit_SetNoHideSelection(IntPtr hwndCtl, bool value)
        {
            ES style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.NOHIDESEL : style & ~ES.NOHIDESEL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetPasswordChar(IntPtr hwndCtl, char ch)
        {
            Edit_SNDMSG(hwndCtl, EM.SETPASSWORDCHAR, (uint)ch, null);
        }

        /// <summary>
        /// Unlike Edit_SetIsReadOnly, which edits the style bits directly, this sends
        /// EM_SETREADONLY and returns whether the control reported success.
        /// </summary>
        public static bool Edit_SetReadOnly(IntPtr hwndCtl, bool fReadOnly)
        {
            int retval = Edit_SNDMSG(hwndCtl, EM.SETREADONLY, fReadOnly ? 1 : 0, null);
            return retval != 0;
        }

        public static void Edit_SetRect(IntPtr hwndCtl, Rectangle rect)
        {
            // The rectangle is copied into unmanaged memory as a RECT and stays allocated only for
            // the duration of the synchronous SendMessage call.
            using (var lprc = Alloc<RECT>(rect))
            {
                Edit_SNDMSG(hwndCtl, EM.SETRECT, null, lprc);
            }
        }

        public static void Edit_SetRectNoPaint(IntPtr hwndCtl, Rectangle rect)
        {
            using (var lprc = Alloc<RECT>(rect))
            {
                Edit_SNDMSG(hwndCtl, EM.SETRECTNP, null, lprc);
            }
        }

        /// <summary>
        /// Selects a range of characters.
        /// </summary>
        /// <remarks>
        /// Specifying 0 for <paramref name="ichStart"/> and -1 for <paramref name="ichEnd"/> selects all the text in an
        /// edit control.<para/>
        /// Specifying <paramref name="ichStart"/> as -1 removes any current selection. Specifying <paramref name="ichEnd"/>
        /// as -1 sets the end of the selection to be the length of the text, as is done for Select, Undo, and other
        /// selection operations.
        /// </remarks>
        /// <param name="hwndCtl">The text box window.</param>
        /// <param name="ichStart">The starting position.</param>
        /// <param name="ichEnd">The ending position.</param>
        public static void Edit_SetSel(IntPtr hwndCtl, int ichStart, int ichEnd)
        {
            Edit_SNDMSG(hwndCtl, EM.SETSEL, ichStart, ichEnd);
        }

        private static void Edit_SetStyle(IntPtr hwndCtl, ES value)
        {
            SetWindowStyle(hwndCtl, (WS)value);
        }

        public static void Edit_SetTabStops(IntPtr hwndCtl, int[] lpTabs)
        {
            // The buffer is sized in bytes as the size of one int times the number of stops: three
            // tab stops take 12 bytes.
            using (var lprc = Alloc(Marshal.SizeOf(typeof(int)) * lpTabs.Length))
            {
                MarshalSafe.Copy(lpTabs, 0, lprc, lpTabs.Length);
                // wParam carries the count of stops and lParam the pointer to the copied array.
                Edit_SNDMSG(hwndCtl, EM.SETTABSTOPS, lpTabs.Length, lprc);
            }
        }

        public static void Edit_SetText(IntPtr hwndCtl, string lpsz)
        {
            SetWindowText(hwndCtl, lpsz);
        }

        public static bool Edit_Undo(IntPtr hwndCtl)
        {
            int retval = Edit_SNDMSG(hwndCtl, EM.UNDO, null, null);
            return retval != 0;
        }

        private static int Edit_SNDMSG(IntPtr hwndCtl, EM msg, object wParam, object lParam)
        {
            // Every Edit_ message goes through here; callers pass null for a parameter the message
            // does not use.
            return SendMessage(hwndCtl, (uint)msg, wParam, lParam);
        }
        #endregion

        #region COMMON

        public static bool DisableGestures()
        {
            // Gesture configuration is only attempted on OS versions at or above
            // _GestureMinimumRequiredVersion; older systems return false straight away.
            if (EnvironmentCF.OSVersion.Version < _GestureMinimumRequiredVersion)
            {
                // not available on platform
                return false;
            }

            TGF_GID gidConfig;
            // If the process-wide query already reports no gestures, nothing is changed and the
            // method counts as successful.
            if (QueryGestures(IntPtr.Zero, TGF_SCOPE.PROCESS, out gidConfig)
                && gidConfig == TGF_GID.NONE)
            {
                // no change required
                return true;
            }

            // The currently enabled gestures returned by the query are the set disabled, and a
            // second query confirms that none remain before true is returned.
            if (DisableGestures(IntPtr.Zero, gidConfig, TGF_SCOPE.PROCESS)
                && QueryGestures(IntPtr.Zero, TGF_SCOPE.PROCESS, out gidConfig)
                && gidConfig == TGF_GID.NONE)
            {
                // configuration changed successfully
                return true;
            }

            // not available on platform
            return false;
        }

        /// <summary>
        /// Registers the specified common control classes.
        /// </summary>
        /// <param name="controlClassType">The control classes to register.</param>
        internal static void InitCommonControlsEx(ICC controlClassType)
        {
            // Size must hold the structure's byte size so the native call can check the layout;
            // ICC selects which control classes are registered.
            var iccex = new INITCOMMONCONTROLSEX()
            {
                Size = Marshal.SizeOf(typeof(INITCOMMONCONTROLSEX)),
                ICC = controlClassType
            };

            // The native result is passed to MustEqual against true, so registration is not
            // treated as optional here.
            MustEqual(InitCommonControlsEx(ref iccex), true);
        }
        #endregion

        #region KEYBOARD

        public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref KEYBOARDMESSAGE lParam)
        {
            // The hook structure is copied into memory from Alloc and only its pointer is passed
            // on; that memory lasts only for the duration of the next-hook call.
            using (var slParam = Alloc(lParam))
            {
                // IntPtr.Zero is passed as the hook handle, so no particular hook handle is tied
                // to this call.
                return CallNextHookEx_(IntPtr.Zero, code, wParam, slParam.DangerousGetHandle());
            }
        }

        public static IntPtr CallNextHookEx(HC code, KBDLLHOOKTYPE wParam, ref KBDLLHOOKSTRUCT lParam)
        {
            using (var slParam = Alloc(lParam))
            {
                // The enum wParam is widened through uint into an IntPtr, as the native call takes
                // pointer-sized parameters; the other typed overloads below do the same.
                return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((uint)wParam), slParam.DangerousGetHandle());
            }
        }

        public static IntPtr CallNextHookEx(HC code, PM wParam, ref Message lParam)
        {
            using (var slParam = Alloc(lParam))
            {
                return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((uint)wParam), slParam.DangerousGetHandle());
            }
        }

        public static IntPtr CallNextHookEx(HC code, WH wParam, ref DEBUGHOOKINFO lParam)
        {
            using (var slParam = Alloc(lParam))
            {
                return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((uint)wParam), slParam.DangerousGetHandle());
            }
        }

        public static IntPtr CallNextHookEx(HC code, WH wParam, ref EVENTMSG lParam)
        {
            using (var slParam = Alloc(lParam))
            {
                return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((uint)wParam), slParam.DangerousGetHandle());
            }
        }

        public static IntPtr CallNextHookEx(HC code, WH wParam, ref MOUSEHOOKSTRUCT lParam)
        {
            using (var slParam = Alloc(lParam))
            {
                return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((uint)wParam), slParam.DangerousGetHandle());
            }
        }

        public static SafeHandle SetWindowsHookEx(KeyboardProc proc, IntPtr hModule, int threadId)
        {
            // The pointer from GetFunctionPointerForDelegate does not keep the delegate alive, so
            // the delegate is handed to SafeHookHandle together with the hook handle; a zero
            // handle is checked through MustNotEqual.
            IntPtr result = MustNotEqual(SetWindowsHookEx(WH.KEYBOARD, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);
            return new SafeHookHandle(result, proc, true);
        }

        public static SafeHandle SetWindowsHookEx(LowLevelKeyboardProc proc, IntPtr hModule, int threadId)
        {
            // Same as the keyboard overload but installs a WH_KEYBOARD_LL hook with the low-level
            // callback.
            IntPtr result = MustNotEqual(SetWindowsHookEx(WH.KEYBOARD_LL, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);
            return new SafeHookHandle(result, proc, true);
        }
        #endregion

        #region BUTTON

        public static void Button_Enable(IntPtr hwndCtl, bool fEnable)
        {
            EnableWindow(hwndCtl, fEnable);
        }

        public static string Button_GetText(IntPtr hwndCtl)
        {
            return GetWindowText(hwndCtl);
        }

        public static int Button_GetTextLength(IntPtr hwndCtl)
        {
            return GetWindowTextLength(hwndCtl);
        }

        public static void Button_SetText(IntPtr hwndCtl, string lpsz)
        {
            SetWindowText(hwndCtl, lpsz);
        }

        public static bool? Button_GetCheck(IntPtr hwndCtl)
        {
            // The three-state result maps to bool?: checked is true, unchecked false,
            // indeterminate null.
            switch ((BST)Button_SNDMSG(hwndCtl, BM.GETCHECK, 0, 0))
            {
            case BST.UNCHECKED:
                return false;
            case BST.CHECKED:
                return true;
            case BST.INDETERMINATE:
                return null;
            // PUSHED and FOCUS are not check states, so reading them as a check value raises
            // InvalidOperationException, as any other value does.
            case BST.PUSHED:
            case BST.FOCUS:
                throw new InvalidOperationException();
            default:
                throw new InvalidOperationException();
            }
        }

        public static void Button_SetCheck(IntPtr hwndCtl, bool? value)
        {
            BST state;
            // Mirrors Button_GetCheck: null selects the indeterminate state.
            if (value == false)
                state = BST.UNCHECKED;
            else if (value == true)
                state = BST.CHECKED;
            else if (value == null)
                state = BST.INDETERMINATE;
            else
                throw new InvalidOperationException();

            Button_SNDMSG(hwndCtl, BM.SETCHECK, state, null);
        }

        public static BST Button_GetState(IntPtr hwndCtl)
        {
            return (BST)Button_SNDMSG(hwndCtl, BM.GETSTATE, null, null);
        }

        /// <summary>
        /// Sets the state of a button.
        /// </summary>
        /// <param name="state">
        /// Only the CHECKED, UNCHECKED, INDETERMINATE, and PUSHED bits are used; all other bits are ignored.
        /// </param>
        public static BST Button_SetState(IntPtr hwndCtl, BST state)
        {
            return (BST)Button_SNDMSG(hwndCtl, BM.SETSTATE, state, null);
        }

        public static void Button_SetStyle(IntPtr hwndCtl, BS style, bool fRedraw)
        {
            // wParam carries the style in its low word and lParam carries 1 or 0 in its low word
            // to say whether the button is redrawn.
            Button_SNDMSG(hwndCtl, BM.SETSTYLE, LOWORD((int)style), MAKELPARAM(fRedraw ? (ushort)1 : (ushort)0, 0));
        }

        public static void Button_Click(IntPtr hwndCtl)
        {
            Button_SNDMSG(hwndCtl, BM.CLICK, null, null);
        }

        private static int Button_SNDMSG(IntPtr hwndCtl, BM msg, object wParam, object lParam)
        {
            return SendMessage(hwndCtl, (uint)msg, wParam, lParam);
        }
        #endregion

        #region THREADING

        /// <source>http://www.microsoft.com/windows/embedded/techarticles/default.mspx#EAU</source>
        /// <remarks>
        /// NOTE: The documentation for this function specifies that it is only supported on IA64. For this reason, it
        /// is not intended for use as explicitly specified - at the time this function was being defined, there was no
        /// InterlockedCompareExchange64 function available.
        /// </remarks>
        private static ulong _InterlockedExchangeAdd64(ref ulong addend, ulong value)
        {
            // Returns the addend as it was before the addition: with addend 10 and value 5, 10 is
            // returned and addend becomes 15.
            ulong retVal;

            using (var cs = Alloc<CRITICAL_SECTION>())
            {
                IntPtr CriticalSectionPointer = cs.DangerousGetHandle();

                // The critical section is initialized before entry and deleted only after it is
                // left; this order is required of critical sections.
                InitializeCriticalSection(CriticalSectionPointer);

                EnterCriticalSection(CriticalSectionPointer);

                retVal = addend;

                addend += value;

                LeaveCriticalSection(CriticalSectionPointer);

                DeleteCriticalSection(CriticalSectionPointer);
            }

            return retVal;
        }

        private static long _InterlockedExchangeAdd64(ref long addend, long value)
        {
            // Same sequence as the ulong overload for signed values: with addend -2 and value 3,
            // -2 is returned and addend becomes 1.
            long retVal;

            using (var cs = Alloc<CRITICAL_SECTION>())
            {
                IntPtr CriticalSectionPointer = cs.DangerousGetHandle();

                InitializeCriticalSection(CriticalSectionPointer);

                EnterCriticalSection(CriticalSectionPointer);

                retVal = addend;

                addend += value;

                LeaveCriticalSection(CriticalSectionPointer);

                DeleteCriticalSection(CriticalSectionPointer);
            }

            return retVal;
        }

        #endregion

        #region SYNCHRONIZATION

        public static int GetEventData(SafeHandle hEvent)
        {
            // The SafeHandle is unwrapped to its raw handle for the native call; the handle must
            // stay open until the call returns.
            return GetEventData(hEvent.DangerousGetHandle());
        }

        public static bool SetEventData(SafeHandle hEvent, int dwData)
        {
            return SetEventData(hEvent.DangerousGetHandle(), dwData);
        }

        internal static void DeleteCriticalSection(SafeHandle lpCriticalSection)
        {
            // A null SafeHandle is rejected before it is unwrapped; each critical-section wrapper
            // below checks the same way.
            if (lpCriticalSection == null)
                throw new ArgumentNullException("lpCriticalSection");

            DeleteCriticalSection(lpCriticalSection.DangerousGetHandle());
        }

        internal static void EnterCriticalSection(SafeHandle lpCriticalSection)
        {
            if (lpCriticalSection == null)
                throw new ArgumentNullException("lpCriticalSection");

            EnterCriticalSection(lpCriticalSection.DangerousGetHandle());
        }

        internal static void InitializeCriticalSection(SafeHandle lpCriticalSection)
        {
            if (lpCriticalSection == null)
                throw new ArgumentNullException("lpCriticalSection");

            InitializeCriticalSection(lpCriticalSection.DangerousGetHandle());
        }

        internal static void LeaveCriticalSection(SafeHandle lpCriticalSection)
        {
            if (lpCriticalSection == null)
                throw new ArgumentNullException("lpCriticalSection");

            LeaveCriticalSection(lpCriticalSection.DangerousGetHandle());
        }
        #endregion

        #region MSGQUEUE

        public static bool ReadMsgQueue<T>(SafeHandle hMsgQ, out T result, out int bytesRead, int timeout, out int flags)
            where T : struct
        {
            // The buffer is sized to one T, so a message larger than Marshal.SizeOf(T) does not
            // fit.
            bool success;
            using (var buffer = Alloc<T>())
            {
                // bytesRead reports how many bytes the read actually stored, which can be fewer
                // than the size of T.
                success = ReadMsgQueue(hMsgQ.DangerousGetHandle(), buffer.DangerousGetHandle(), Marshal.SizeOf(typeof(T)), out bytesRead, timeout, out flags);
                // On failure the result is default(T) rather than whatever the buffer held, and
                // the struct is copied out before the using block releases the buffer.
                result = success ? buffer.ToStruct<T>() : default(T);
            }

            return success;
        }
        #endregion

        #region NETWORK

        public static ICMP_ECHO_REPLY IcmpSendEcho(SafeHandle icmpHandle, IPAddress ipAddress, string requestData, ref IP_OPTION_INFORMATION requestOptions, TimeSpan timeout)
        {
            ICMP_ECHO_REPLY replyBuffer = default(ICMP_ECHO_REPLY);
            // The return value is the number of replies; zero is checked through MustNotEqual, and
            // the timeout is truncated to whole milliseconds.
            MustNotEqual(IcmpSendEcho(icmpHandle.DangerousGetHandle(), (IPAddr)ipAddress, requestData, requestData.Length, ref requestOptions, ref replyBuffer, Marshal.SizeOf(typeof(ICMP_ECHO_REPLY)), (int)timeout.TotalMilliseconds), 0);
            return replyBuffer;
        }

        public static SafeHandle IcmpCreateFile()
        {
            // The native call returns -1 as its invalid handle, so that value, not zero, is the
            // one checked against.
            IntPtr result = MustNotEqual(IcmpCreateFile_(), new IntPtr(-1));
            return new SafeIcmpFileHandle(result, true);
        }

        /// <summary>
        /// Sends one echo request and returns true only when a reply arrived and its status is
        /// SUCCESS.
        /// </summary>
        public static bool Ping(IPAddress ipAddress, TimeSpan timeout)
        {
            var requestOptions = new IP_OPTION_INFORMATION()
            {
                Ttl = MAX_KEY_LENGTH
            };

            ICMP_ECHO_REPLY result = default(ICMP_ECHO_REPLY);
            using (SafeHandle icmpHandle = IcmpCreateFile())
            {
                // A one-character payload is enough for an echo request; its length is passed next
                // to it.
                string requestData = "x";
                var replies = IcmpSendEcho(icmpHandle.DangerousGetHandle(), (IPAddr)ipAddress, requestData, requestData.Length, ref requestOptions, ref result, Marshal.SizeOf(typeof(ICMP_ECHO_REPLY)), (int)timeout.TotalMilliseconds);
                // No reply means the host did not answer within the timeout, and false is returned
                // after the ICMP handle is released.
                if (replies == 0)
                {
                    return false;
                }
            }

            // result is a struct already filled by the call, so reading Status after the handle is
            // disposed is unaffected.
            return result.Status == IP_STATUS.SUCCESS;
        }
        #endregion

        #region GPS

        public static bool GPSEnabled
        {
            get
            {
                // The key is opened read-only; a missing key raises InvalidOperationException
                // instead of returning false.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(GPS_INTERMEDIATE_DRIVER_REGISTRY_KEY))
                {
                    if (key == null)
                        throw new InvalidOperationException("Unable to open registry key");

                    object registryValue = key.GetValue("IsEnabled");
                    // The value must exist and be an int (a registry DWORD); other types such as
                    // strings are rejected.
                    if (registryValue == null || !typeof(int).IsAssignableFrom(registryValue.GetType()))
                        throw new InvalidOperationException("Unable to get value from registry key");

                    int value = (int)registryValue;
                    // Only 1 counts as enabled; 0 or any other number reads as false.
                    return value == 1;
                }
            }

            set
            {
                // The second argument opens the key for writing, which SetValue needs.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(GPS_INTERMEDIATE_DRIVER_REGISTRY_KEY, true))
                {
                    if (key == null)
                        throw new InvalidOperationException("Unable to open registry key");

                    // Written as a DWORD 1 or 0, which the getter reads back as true or false.
                    key.SetValue("IsEnabled", value ? 1 : 0, RegistryValueKind.DWord);
                }
            }
        }

        internal static GPS_DEVICE GPSGetDeviceState()
        {
            // Version and Size must be set before the call so the driver can check which structure
            // layout it is filling.
            GPS_DEVICE retVal = new GPS_DEVICE()
            {
                Version = 1,
                Size = Marshal.SizeOf(typeof(GPS_DEVICE)),
            };
            // Any result other than ERROR.SUCCESS is checked through MustEqual, unlike
            // GPSTryGetDeviceState, which only returns false.
            MustEqual(GPSGetDeviceState(ref retVal), ERROR.SUCCESS);

            return retVal;
        }

        internal static bool GPSTryGetDeviceState(out GPS_DEVICE result)
        {
            result = new GPS_DEVICE()
            {
                Version = 1,
                Size = Marshal.SizeOf(typeof(GPS_DEVICE)),
            };

            // The structure is still returned when the call fails, holding only the Version and
            // Size set above.
            return GPSGetDeviceState(ref result) == ERROR.SUCCESS;
        }

        internal static GPS_POSITION GPSGetPosition(SafeHandle gpsDevice, TimeSpan maximumAge)
        {
            GPS_POSITION retVal = new GPS_POSITION()
            {
                Version = 1,
                Size = Marshal.SizeOf(typeof(GPS_POSITION)),
            };

            // Fixes older than maximumAge are not accepted by the driver; the age is truncated to
            // whole milliseconds and the final flags argument is 0.
            MustEqual(GPSGetPosition(gpsDevice.DangerousGetHandle(), ref retVal, (int)maximumAge.TotalMilliseconds, 0), ERROR.SUCCESS);
            return retVal;
        }

        internal static bool GPSTryGetPosition(SafeHandle gpsDriver, out GPS_POSITION result)
        {
            // default max age of 120s, based on documentation example
            return GPSTryGetPosition(gpsDriver, TimeSpan.FromMilliseconds(120000), out result);
        }

        internal static bool GPSTryGetPosition(SafeHandle gpsDriver, TimeSpan maximumAge, out GPS_POSITION result)
        {
            result = new GPS_POSITION()
            {
                Version = 1,
                Size = Marshal.SizeOf(typeof(GPS_POSITION)),
            };

            // Same request as GPSGetPosition, but failure returns false instead of going through
            // MustEqual.
            return GPSGetPosition(gpsDriver.DangerousGetHandle(), ref result, (int)maximumAge.TotalMilliseconds, 0) == ERROR.SUCCESS;
        }

        internal static bool GPSTryGetPosition(SafeHandle gpsDriver, GPS_VALID validFields, out GPS_POSITION result)
        {
            // default max age of 120s, based on documentation example
            return GPSTryGetPosition(gpsDriver, TimeSpan.FromMilliseconds(120000), validFields, out result);
        }

        internal static bool GPSTryGetPosition(SafeHandle gpsDriver, TimeSpan maximumAge, GPS_VALID validFields, out GPS_POSITION result)
        {
            bool retVal = false;
            if (GPSTryGetPosition(gpsDriver, maximumAge, out result))
            {
                // A fix counts only when every requested flag is valid: if two flags are asked for
                // and only one is set, false is returned even though result was filled.
                retVal = (result.ValidFields & validFields) == validFields;
            }

            return retVal;
        }

        internal static SafeHandle GPSOpenDevice(SafeHandle newLocationData, SafeHandle deviceStateChange)
        {
            // The two event handles are passed so the driver can signal new positions and device
            // state changes; a zero driver handle is checked through MustNotEqual.
            IntPtr retVal = MustNotEqual(GPSOpenDevice(newLocationData.DangerousGetHandle(), deviceStateChange.DangerousGetHandle(), null, 0), IntPtr.Zero);
            return new SafeGpsDriverHandle(retVal);
        }

        /// <summary>
        /// Creates both events, opens the driver, and reports success through driverHandle; on
        /// failure the out event handles are returned already closed.
        /// </summary>
        internal static bool GPSTryOpenDevice(out SafeHandle driverHandle, out SafeHandle locationChangedEventHandle, out SafeHandle deviceStateChangedEventHandle)
        {
            driverHandle = null;
            // Auto-reset events created unsignaled with no name, so each signal releases one wait.
            locationChangedEventHandle = CreateEvent(null, false, false, null);
            deviceStateChangedEventHandle = CreateEvent(null, false, false, null);

            try
            {
                IntPtr driverHandleValue = GPSOpenDevice(locationChangedEventHandle.DangerousGetHandle(), deviceStateChangedEventHandle.DangerousGetHandle(), null, 0);
                // A zero handle means the driver did not open, so both events are closed and
                // driverHandle stays null.
                if (driverHandleValue == IntPtr.Zero)
                {
                    locationChangedEventHandle.Close();
                    deviceStateChangedEventHandle.Close();
                }
                else
                {
                    driverHandle = new SafeGpsDriverHandle(driverHandleValue);
                }
            }
            catch (Exception)
            {
                // Any exception from the open is swallowed after closing both events, so callers
                // only see false.
                locationChangedEventHandle.Close();
                deviceStateChangedEventHandle.Close();
            }

            return driverHandle != null;
        }
        #endregion

        #region WSA

        /// <summary>
        /// Convenience wrapper to convert the lookup into an <see cref="IntPtr"/>.
        /// </summary>
        private static WSA_ERROR WSALookupServiceBegin(IntPtr querySet, LUP flags, out IntPtr lookup)
        {
            // The lookup handle arrives as an int and is widened into an IntPtr for callers.
            int localLookup;
            WSA_ERROR result = WSALookupServiceBegin_(querySet, flags, out localLookup);
            lookup = new IntPtr(localLookup);
            return result;
        }

        /// <summary>
        /// Convenience wrapper to by-ref pass the <see cref="WSAQUERYSET"/> and convert the lookup into an
        /// <see cref="IntPtr"/>.
        /// </summary>
        private static WSA_ERROR WSALookupServiceBegin(ref WSAQUERYSET querySet, LUP flags, out IntPtr lookup)
        {
            int localLookup;
            WSA_ERROR result = WSALookupServiceBegin_(ref querySet, flags, out localLookup);
            lookup = new IntPtr(localLookup);
            return result;
        }

        /// <summary>
        /// Convenience wrapper to convert the lookup from an <see cref="IntPtr"/> into an <see cref="int"/>.
        /// </summary>
        internal static WSA_ERROR WSALookupServiceEnd(IntPtr hLookup)
        {
            return WSALookupServiceEnd_(hLookup.ToInt32());
        }

        /// <summary>
        /// Convenience helper to call WSALookupServiceNext_ and filter out any SOCKET_ERROR return codes.
        /// </summary>
        private static WSA_ERROR WSALookupServiceNext(IntPtr hLookup, LUP flags, ref int bufferLength, IntPtr results)
        {
            // The handle is narrowed back to an int for the native call, and bufferLength is
            // updated in place by the call.
            WSA_ERROR result = WSALookupServiceNext_(hLookup.ToInt32(), flags, ref bufferLength, results);
            if (result == WSA_ERROR.ERROR)
            {
                // Every SOCKET_ERROR is reported as NO_MORE, so a caller's enumeration loop ends
                // on any failure instead of seeing a separate error code.
                result = WSA_ERROR.NO_MORE;
            }

            return result;
        }
        #endregion

        #region SOCKET

        /// <summary>
        /// Convenience method to connect a TCP socket with the specified timeout, rather than the default 90s.
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="remoteEp"></param>
        /// <param name="timeout"></param>
        internal static void SocketConnect(Socket socket, EndPoint remoteEp, TimeSpan timeout)
        {
            // The connect is started asynchronously so the wait below can limit it; no callback or
            // state is used.
            IAsyncResult ar = socket.BeginConnect(remoteEp, null, null);
            if (ar.AsyncWaitHandle.WaitOne((int)timeout.TotalMilliseconds, false))
            {
                // EndConnect completes the connect and rethrows any error the attempt produced,
                // such as a refused connection.
                socket.EndConnect(ar);
            }
            else
            {
                // On timeout the socket is closed to abandon the pending connect, then 10060, the
                // Winsock connection timed-out code, is thrown.
                socket.Close();
                throw new SocketException(10060);
            }
        }
        #endregion

        public static string GetSystemDirectory()
        {
            // The builder's capacity is MAX_PATH; a result of zero characters is checked through
            // MustBeGreaterThan.
            StringBuilder dir = new StringBuilder(MAX_PATH);
            MustBeGreaterThan(GetSystemDirectory(dir, 260), 0u);
            return dir.ToString();
        }

        public static SYSTEM_INFO GetSystemInfo()
        {
            // GetSystemInfo fills the structure through out, so no size field has to be set first.
            SYSTEM_INFO result;
            GetSystemInfo(out result);
            return result;
        }

        public static MEMORYSTATUSEX MemoryStatus
        {
            get
            {
                // Length must be set to the structure's size before the call, or the native call
                // rejects the structure.
                MEMORYSTATUSEX status = new MEMORYSTATUSEX()
                {
                    Length = Marshal.SizeOf(typeof(MEMORYSTATUSEX))
                };

                if (!GlobalMemoryStatusEx(ref status))
                {
                    // The parameterless Win32Exception takes the last Win32 error code set by the
                    // failed call.
                    throw new Win32Exception();
                }
                return status;
            }
        }

        public static IntPtr Add(this IntPtr source, int offset)
        {
            // Adds a byte offset through a 32-bit conversion of the pointer: 0x1000 plus 8 gives
            // 0x1008.
            return new IntPtr(source.ToInt32() + offset);
        }
    }
}
