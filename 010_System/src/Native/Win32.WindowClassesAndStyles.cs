/*
 * Wrappers for window and window-class plumbing. Animate controls and basic window messages are
 * driven through SendMessage. Class data is read through GetClassInfo, GetClassLong and
 * GetClassName, and classes are registered into SafeClassAtomHandle objects. The Get/Set Long and
 * LongPtr pairs pick the 32-bit or pointer-sized entry point by IntPtr.Size, so callers see one
 * API on both platforms. The style helpers read the current style, change bits, write it back and
 * in most paths redraw the window.
 */
namespace System.Native {
    using System;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Security.Permissions;
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.InteropServices.ComTypes;
    using Assert = System.Diagnostics.Debug;

    public static partial class Win32
    {
        // return true on success
        public static bool Animate_OpenEx(IntPtr hwnd, IntPtr hInst, IntPtr szName)
        {
            // ACM.OPENW is sent with the instance in wParam and the name in lParam.
            IntPtr result = SendMessage(hwnd, ACM.OPENW, hInst, szName);
            // Debug.Assert fires only in debug builds; release builds still return false for a
            // zero result.
            Assert.Assert(result != IntPtr.Zero);
            return BooleanIntPtrConverter.From(result);
        }

        //The Animate control does not display a frame unless the control has been opened by sending the ACM_OPEN message.
        public static bool Animate_Play(IntPtr hwnd, ushort from, ushort to, int rep)
        {
            var _from = (ushort)from;
            var _to = (ushort)to;
            // wParam carries the repeat count; lParam packs from and to into one value with
            // MAKEWPARAM.
            IntPtr result = SendMessage(hwnd, ACM.PLAY, new IntPtr(rep), MAKEWPARAM(_from, _to));
            return BooleanIntPtrConverter.From(result);
        }

        //The Animate control does not display a frame unless the control has been opened by sending the ACM_OPEN message.
        public static bool Animate_Seek(IntPtr hwnd, ushort frame)
        {
            // Playing from a frame to the same frame once shows just that frame.
            return Animate_Play(hwnd, frame, frame, 1);
        }

        //The Animate control does not display a frame unless the control has been opened by sending the ACM_OPEN message.
        public static bool Animate_Stop(IntPtr hwnd)
        {
            IntPtr result = SendMessage(hwnd, ACM.STOP, IntPtr.Zero, IntPtr.Zero);
            return BooleanIntPtrConverter.From(result);
        }

        internal static void AddWindowStyle(IntPtr hWnd, int value)
        {
            // Adds bits without removing any; UpdateWindowStyle also redraws.
            UpdateWindowStyle(hWnd, 0, value);
        }

        internal static WNDCLASS GetClassInfo(IntPtr hInstance, String className)
        {
            WNDCLASS value;
            // MustEqual checks the native result against true; value is filled only by the native
            // call.
            MustEqual(GetClassInfo(hInstance, className, out value), true);
            return value;
        }

        internal static WNDCLASS GetClassInfo(IntPtr hWnd, IntPtr hInstance)
        {
            // The class name is read from the live window and then looked up under hInstance, so
            // the window's class must be registered for that instance.
            string className = GetClassName(hWnd);
            return GetClassInfo(hInstance, className);
        }

        internal static WNDCLASS GetClassInfo(IntPtr hInstance, ushort classAtom)
        {
            WNDCLASS value;
            // MAKEDWORD(classAtom, 0) puts the atom in the low word with a zero high word, the
            // form the native side accepts in place of a class-name string.
            MustEqual(GetClassInfo(hInstance, MAKEDWORD(classAtom, 0), out value), true);
            return value;
        }
        internal static WNDCLASS_I GetClassInfoI(IntPtr hInstance, String className)
        {
            WNDCLASS_I value;
            MustEqual(GetClassInfo(hInstance, className, out value), true);
            return value;
        }

        internal static WNDCLASS_I GetClassInfoI(IntPtr hWnd, IntPtr hInstance)
        {
            string className = GetClassName(hWnd);
            return GetClassInfoI(hInstance, className);
        }

        internal static WNDCLASS_I GetClassInfoI(IntPtr hInstance, ushort classAtom)
        {
            WNDCLASS_I value;
            MustEqual(GetClassInfo(hInstance, MAKEDWORD(classAtom, 0), out value), true);
            return value;
        }
        internal static int GetClassLong(IntPtr hWnd, GCL nIndex)
        {
            // On 32-bit the 32-bit entry point is used. On 64-bit the pointer-sized value is
            // narrowed to int by IntPtrToInt32.
            if (IntPtr.Size == 4)
                return GetClassLong_(hWnd, (int)nIndex);
            else
                return IntPtrToInt32(GetClassLongPtr_(hWnd, (int)nIndex));
        }

        internal static IntPtr GetClassLongPtr(IntPtr hWnd, GCL nIndex)
        {
            if (IntPtr.Size == 4)
                return new IntPtr(GetClassLong_(hWnd, (int)nIndex));
            else
                return GetClassLongPtr_(hWnd, (int)nIndex);
        }

        public static string GetClassName(IntPtr hWnd)
        {
            // The 1024-character buffer caps the name length. Setting Length to the returned count
            // drops the unused tail, and a zero count gives an empty string.
            StringBuilder lpClassName = new StringBuilder(1024);
            lpClassName.Length = GetClassName(hWnd, lpClassName, 1024);
            return lpClassName.ToString();
        }

        public static CS GetClassStyle(IntPtr hWnd)
        {
            return (CS)GetClassLong(hWnd, GCL.STYLE);
        }

        public static int GetWindowLong(IntPtr hWnd, GWL nIndex)
        {
            if (IntPtr.Size == 4)
                return GetWindowLong_(hWnd, (int)nIndex);
            else
                return IntPtrToInt32(GetWindowLongPtr_(hWnd, (int)(nIndex)));
        }

        public static IntPtr GetWindowLongPtr(IntPtr hWnd, GWL nIndex)
        {
            if (IntPtr.Size == 4)
                return new IntPtr(GetWindowLong_(hWnd, (int)nIndex));
            else
                return GetWindowLongPtr_(hWnd, (int)(nIndex));
        }

        public static WS GetWindowStyle(IntPtr hWnd)
        {
            // Casting through long and then uint keeps only the low 32 bits of the pointer-sized
            // value. For example, 0x0000000094CF0000 becomes 0x94CF0000.
            return (WS)(uint)(long)GetWindowLongPtr(hWnd, GWL.STYLE);
        }

        public static WS_EX GetWindowStyleEx(IntPtr hWnd)
        {
            return (WS_EX)(uint)(long)GetWindowLongPtr(hWnd, GWL.EXSTYLE);
        }

        public static IntPtr GetWndProc(IntPtr hWnd)
        {
            return GetWindowLongPtr(hWnd, GWL.WNDPROC);
        }
        public static SafeHandle InterceptWndProc(IntPtr hWnd, InterceptWndProc value)
        {
            return new SafeInterceptWndProc(hWnd, value);
        }

        public static SafeHandle OverrideWndProc(IntPtr hWnd, TryWndProc value)
        {
            return new SafeOverrideWndProc(hWnd, value);
        }
        internal static SafeHandle RegisterClass(ref WNDCLASS wc)
        {
            // A zero atom marks failure and is rejected by MustNotEqual. The atom is paired with
            // the instance so the class can later be unregistered under the same instance.
            var result = MustNotEqual(RegisterClass_(ref wc), (short)0);
            return new SafeClassAtomHandle(result, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(WNDCLASS_I wc)
        {
            var result = MustNotEqual(RegisterClass_(wc), (short)0);
            return new SafeClassAtomHandle(result, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(WNDCLASS_D wc)
        {
            var result = MustNotEqual(RegisterClass_(wc), (short)0);
            return new SafeClassAtomHandle(result, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(ref WNDCLASS_PTR wc)
        {
            var result = MustNotEqual(RegisterClass_(ref wc), (short)0);
            return new SafeClassAtomHandle(result, wc.Instance, true);
        }

        internal static void RemoveWindowStyle(IntPtr hWnd, int value)
        {
            // Removes bits without adding any, then redraws through UpdateWindowStyle.
            UpdateWindowStyle(hWnd, value, 0);
        }

        public static int SetClassLong(IntPtr hWnd, GCL index, uint value)
        {
            if (IntPtr.Size == 4)
            {
                // Zero is also a valid previous value, so failure is assumed only when the last
                // error is nonzero as well; in that case the error is cleared and the call is
                // repeated once.
                var result = SetClassLong_(hWnd, index, value);
                if ((result == 0) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetClassLong_(hWnd, index, value);
                }
                return result;
            }
            else
            {
                // The uint is zero-extended into the pointer-sized value. The previous value is
                // narrowed back to int for the return.
                var ptr = new IntPtr(value);
                var result = SetClassLongPtr_(hWnd, index, ptr);
                if ((result == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetClassLongPtr_(hWnd, index, ptr);
                }
                return IntPtrToInt32(result);
            }
        }
        public static IntPtr SetClassLongPtr(IntPtr hWnd, GCL index, IntPtr value)
        {
            if (IntPtr.Size == 4)
            {
                // On 32-bit the pointer is narrowed to uint before the 32-bit entry point is
                // called.
                var ptr = IntPtrToUInt32(value);
                var result = SetClassLong_(hWnd, index, ptr);
                if ((result == 0) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetClassLong_(hWnd, index, ptr);
                }
                return new IntPtr(result);
            }
            else
            {
                var result = SetClassLongPtr_(hWnd, index, value);
                if ((result == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetClassLongPtr_(hWnd, index, value);
                }
                return result;
            }
        }

        public static void SetClassStyle(IntPtr hWnd, CS value)
        {
            SetClassLong(hWnd, GCL.STYLE, (uint)value);
        }

        public static int SetWindowLong(IntPtr hWnd, GWL index, int value)
        {
            if (IntPtr.Size == 4)
            {
                var result = SetWindowLong_(hWnd, index, (uint)value);
                if ((result == 0) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetWindowLong_(hWnd, index, (uint)value);
                }
                return result;
            }
            else
            {
                // The int is sign-extended into the pointer-sized argument on 64-bit, and the
                // previous value is narrowed back with IntPtrToInt32.
                var ptr = new IntPtr(value);
                var result = SetWindowLongPtr_(hWnd, index, ptr);
                if ((result == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetWindowLongPtr_(hWnd, index, ptr);
                }
                return IntPtrToInt32(result);
            }
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, IntPtr value)
        {
            if (IntPtr.Size == 4)
            {
                var ptr = IntPtrToUInt32(value);
                var result = SetWindowLong_(hWnd, index, ptr);
                if ((result == 0) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetWindowLong_(hWnd, index, ptr);
                }
                return new IntPtr(result);
            }
            else
            {
                var result = SetWindowLongPtr_(hWnd, index, value);
                if ((result == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
                {
                    ClearLastError();
                    result = SetWindowLongPtr_(hWnd, index, value);
                }
                return result;
            }
        }
        internal static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, WndProc value)
        {
            // The delegate is marshaled to a function pointer with no retry. It must stay
            // referenced for as long as the window uses it, because the native pointer does not
            // keep it alive.
            return SetWindowLongPtr_(hWnd, index, value);
        }
        public static void SetWindowStyle(IntPtr hWnd, WS styles)
        {
            // The uint style is reinterpreted as int, so on 64-bit a style with the top bit set is
            // sign-extended. Unlike SetWindowStyleEx, this does not redraw.
            var ptr = new IntPtr((int)(uint)styles);
            var result = SetWindowLongPtr(hWnd, GWL.STYLE, ptr);
        }

        public static void SetWindowStyleEx(IntPtr hWnd, WS_EX styles)
        {
            var ptr = new IntPtr((int)(uint)styles);
            // Replaces the whole extended style, then redraws so the change is shown.
            SetWindowLongPtr(hWnd, GWL.EXSTYLE, ptr);
            RedrawWindow(hWnd);
        }
        public static void SetWindowStyleEx(IntPtr hWnd, WS_EX styles, bool add)
        {
            var oldWindowStyleEx = GetWindowStyleEx(hWnd);
            // When add is true the bits are OR'ed in; otherwise they are masked out. For example,
            // old 0x300 with styles 0x100 gives 0x300 when adding and 0x200 when removing.
            var newWindowStyleEx = (WS_EX)(add
                ? (uint)oldWindowStyleEx | (uint)styles
                : (uint)oldWindowStyleEx & ~(uint)styles);
            // Writing and redrawing happen only when the style actually changes.
            if (newWindowStyleEx != oldWindowStyleEx)
            {
                SetWindowStyleEx(hWnd, newWindowStyleEx);
            }
        }
        public static IntPtr SetWndProc(IntPtr hWnd, WndProc value)
        {
            return SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
        }

        public static IntPtr SetWndProc(IntPtr hWnd, IntPtr value)
        {
            return SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
        }

        internal static bool UnregisterClass(ushort classAtom, IntPtr hInstance)
        {
            return UnregisterClass(MAKEDWORD(classAtom, 0), hInstance);
        }

        internal static void UpdateWindowStyle(IntPtr hWnd, int removeStyles, int addStyles)
        {
            var oldWindowStyle = (int)GetWindowStyle(hWnd);
            // Removal is applied before addition, so a bit present in both arguments ends up set.
            // For example, old 0x30 with remove 0x10 and add 0x10 stays 0x30.
            var newWindowStyle = (int)((oldWindowStyle & ~removeStyles) | addStyles);
            SetWindowStyle(hWnd, (WS)newWindowStyle);
            RedrawWindow(hWnd);
        }

        public static bool Window_EraseBackground(IntPtr hWnd, IntPtr hDC)
        {
            // A nonzero reply means the window reports it erased the background into hDC.
            return SendMessage(hWnd, WM.ERASEBKGND, hDC, IntPtr.Zero) != IntPtr.Zero;
        }

        public static IntPtr Window_GetHFont(IntPtr hWnd)
        {
            return SendMessage(hWnd, WM.GETFONT, IntPtr.Zero, IntPtr.Zero);
        }

        public static IntPtr Window_GetHMenu(IntPtr hWnd)
        {
            // A zero menu handle is rejected by MustNotEqual.
            return MustNotEqual(SendMessage(hWnd, WM.GETHMENU, IntPtr.Zero, IntPtr.Zero), IntPtr.Zero);
        }

        public static string Window_GetText(IntPtr hWnd)
        {
            var cch = Window_GetTextLength(hWnd) + 1;
            // The buffer holds cch characters, the text length plus one for the terminator, and
            // cch is passed as the buffer size, so GETTEXT can copy the whole text.
            using (var ptr = Alloc(cch * Marshal.SystemDefaultCharSize))
            {
                // The reply is the number of characters copied, not counting the terminator, and
                // only that many are read back.
                var count = IntPtrToInt32(SendMessage(hWnd, WM.GETTEXT, new IntPtr(cch), ptr.DangerousGetHandle()));
                return MarshalSafe.ToStringUni(ptr, count);
            }
        }

        public static int Window_GetTextLength(IntPtr hWnd)
        {
            return IntPtrToInt32(SendMessage(hWnd, WM.GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero));
        }

        public static void Window_SetFont(IntPtr hWnd, IntPtr hFont, bool redraw)
        {
            // The redraw flag goes in the low word of lParam; wParam carries the font handle.
            SendMessage(hWnd, WM.SETFONT, hFont, MAKELPARAM(redraw ? 1 : 0, 0));
        }

        public static IntPtr Window_SetIcon(IntPtr hWnd, ICON icon, IntPtr hIcon)
        {
            // The ICON value selects which icon slot wParam names. The reply is the handle of the
            // icon that was previously in that slot.
            return SendMessage(hWnd, WM.SETICON, new IntPtr((int)icon), hIcon);
        }

        public static bool Window_SetText(IntPtr hWnd, string text)
        {
            // The text is marshaled as UTF-16 and freed by the using after the synchronous send
            // returns, so the window must copy it during the call.
            using (var ptr = MarshalSafe.StringToPtr(text, Encoding.Unicode))
            {
                var result = SendMessage(hWnd, WM.SETTEXT, IntPtr.Zero, ptr.DangerousGetHandle());
                return result != IntPtr.Zero;
            }
        }
    }
}
