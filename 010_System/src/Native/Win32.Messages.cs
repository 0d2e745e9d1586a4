/*
 * Message sending on top of the raw imports. The generic SendMessage overloads copy structures
 * into native memory, send, and copy them back after the synchronous call. The enum-typed
 * overloads only cast the message to uint. PostMessage and SendNotifyMessage accept arbitrary
 * objects, which GetParam turns into SafeHandles whose values travel as wParam and lParam. The
 * file also holds broadcast helpers, RegisterWindowMessage, and helpers for finding a thread id or
 * a thread's native handle.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.Native
{
    // Message sending and the thread helpers the other Win32 files call; the object-parameter
    // forms, GetParam and the thread helpers follow 008's and 012's copies of these members.
    public static partial class Win32
    {
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, msg, wParam, lParam);

        /// <summary>Sends with structures for wParam and lParam, copied to native memory for the call and back after it.</summary>
        public static IntPtr SendMessage<TW, TL>(IntPtr hWnd, uint msg, ref TW wParam, ref TL lParam) where TW : struct where TL : struct
        {
            // Both native copies are freed when the using blocks end, so the pointers are valid
            // only during the SendMessage_ call, which returns after the receiver has finished.
            using (var w = Alloc(wParam, true))
            using (var l = Alloc(lParam, true))
            {
                var result = SendMessage_(hWnd, msg, w.DangerousGetHandle(), l.DangerousGetHandle());
                // The copy back lets a receiver that fills the structure, such as one returning a
                // RECT, pass its data to the caller.
                wParam = w.ToStruct<TW>();
                lParam = l.ToStruct<TL>();
                return result;
            }
        }

        public static IntPtr SendMessage<TL>(IntPtr hWnd, uint msg, IntPtr wParam, ref TL lParam) where TL : struct
        {
            using (var l = Alloc(lParam, true))
            {
                var result = SendMessage_(hWnd, msg, wParam, l.DangerousGetHandle());
                lParam = l.ToStruct<TL>();
                return result;
            }
        }

        /// <summary>
        /// The int wParam is widened to IntPtr and forwarded to the IntPtr form above.
        /// </summary>
        public static IntPtr SendMessage<TL>(IntPtr hWnd, uint msg, int wParam, ref TL lParam) where TL : struct => SendMessage(hWnd, msg, (IntPtr)wParam, ref lParam);

        public static IntPtr SendMessage<TW>(IntPtr hWnd, uint msg, ref TW wParam, IntPtr lParam) where TW : struct
        {
            using (var w = Alloc(wParam, true))
            {
                var result = SendMessage_(hWnd, msg, w.DangerousGetHandle(), lParam);
                wParam = w.ToStruct<TW>();
                return result;
            }
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);
        public static int SendMessage(IntPtr hWnd, WM msg, object wParam, object lParam) => SendMessage(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, int wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, (IntPtr)wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, IntPtr wParam, int lParam) => SendMessage_(hWnd, (uint)msg, wParam, (IntPtr)lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, int wParam, int lParam) => SendMessage_(hWnd, (uint)msg, (IntPtr)wParam, (IntPtr)lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, char wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, (IntPtr)wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, IntPtr wParam, string lParam) => SendMessage(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, EM msg, int wParam, StringBuilder lParam) => SendMessage(hWnd, (uint)msg, (IntPtr)wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, CMBM msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, CMBM msg, IntPtr wParam, string lParam) => SendMessage(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, CMBM msg, IntPtr wParam, StringBuilder lParam) => SendMessage(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, CMBM msg, IntPtr wParam, ref RECT lParam) => SendMessage(hWnd, (uint)msg, wParam, ref lParam);
        public static IntPtr SendMessage(IntPtr hWnd, BMCommand msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, PGM msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);
        public static IntPtr SendMessage(IntPtr hWnd, ACM msg, IntPtr wParam, IntPtr lParam) => SendMessage_(hWnd, (uint)msg, wParam, lParam);

        /// <summary>
        /// The message is handled after PostMessage returns, so once it is posted a string or
        /// array parameter's memory is left allocated for the receiver and is not freed here.
        /// </summary>
        public static IntPtr PostMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            // GetParam returns null for a null argument, and GetHandleOrZero then sends zero for
            // it.
            using (SafeHandle wParamHndl = GetParam(wParam), lParamHndl = GetParam(lParam))
            {
                IntPtr hRslt = PostMessage(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl));
                // A nonzero result means the message was queued and will be read later, so the
                // handles are marked invalid and disposing them does not free memory the receiver
                // has yet to read. If posting fails, disposing them frees it here.
                if (hRslt != IntPtr.Zero)
                {
                    wParamHndl?.SetHandleAsInvalid();
                    lParamHndl?.SetHandleAsInvalid();
                }
                return hRslt;
            }
        }

        public static IntPtr PostMessage(IntPtr hWnd, WM msg, object wParam, object lParam) => PostMessage(hWnd, (uint)msg, wParam, lParam);

        public static void SendNotifyMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            using (SafeHandle wParamHndl = GetParam(wParam), lParamHndl = GetParam(lParam))
                MustEqual(SendNotifyMessage_(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl)), true);
        }

        public static void SendNotifyMessage(IntPtr hWnd, WM msg, object wParam, object lParam) => SendNotifyMessage(hWnd, (uint)msg, wParam, lParam);

        public static int RegisterWindowMessage(string msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");
            if (msg == string.Empty)
                throw new ArgumentException("Value is empty", "msg");
            // Zero means registration failed. The same string yields the same message id for every
            // caller in the session.
            return MustNotEqual(RegisterWindowMessage_(msg), 0);
        }

        public static void SendBroadcastMessage(WM msg)
        {
            // The result is ignored; every top-level window is notified without the caller
            // waiting.
            SendNotifyMessage_(HWND_BROADCAST, (uint)msg, IntPtr.Zero, IntPtr.Zero);
        }

        public static int SendBroadcastMessageTimeout(WM message, SMTO flags, TimeSpan timeout)
        {
            IntPtr lpdwResult;
            // TotalMilliseconds is truncated to int, so 2.5 seconds becomes 2500. The function's
            // own return is discarded and only lpdwResult is passed back.
            SendMessageTimeout_(HWND_BROADCAST, (uint)message, IntPtr.Zero, IntPtr.Zero, flags, (int)timeout.TotalMilliseconds, out lpdwResult);
            return lpdwResult.ToInt32();
        }

        /// <summary>
        /// Numeric values and SafeHandles are carried as the pointer value itself in handles that
        /// free nothing. Strings and arrays are copied into native memory that the returned handle
        /// owns. Any other object falls through to a structure copy. For example, true becomes 1,
        /// 'A' becomes 65 and null becomes null.
        /// </summary>
        private static SafeHandle GetParam(object param)
        {
            if (param == null)
                return null;
            if (param is IntPtr)
                return new SafeNoCleanupNecessaryHandle((IntPtr)param);
            // ToUInt32 throws OverflowException for a value above uint.MaxValue.
            if (param is UIntPtr)
                return new SafeNoCleanupNecessaryHandle(new IntPtr(((UIntPtr)param).ToUInt32()));
            if (param is int)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(int)param);
            if (param is uint)
                return new SafeNoCleanupNecessaryHandle(new IntPtr((uint)param));
            if (param is long)
                return new SafeNoCleanupNecessaryHandle(new IntPtr((long)param));
            // Convert.ToInt64 throws OverflowException above long.MaxValue. In a 32-bit process,
            // new IntPtr(long) also throws outside the int range.
            if (param is ulong)
                return new SafeNoCleanupNecessaryHandle(new IntPtr(Convert.ToInt64((ulong)param)));
            if (param is short)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(short)param);
            if (param is ushort)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(ushort)param);

            SafeHandle handle;
            // Only the raw value is passed and ownership stays with the caller's SafeHandle, which
            // must stay open until the receiver is done with it.
            if ((handle = param as SafeHandle) != null)
                return new SafeNoCleanupNecessaryHandle(handle.DangerousGetHandle());

            string @string;
            var array = param as Array;
            IConvertible convert;
            // string also implements IConvertible, so it has to be tested before the IConvertible
            // branch or it would be sent as a number.
            if ((@string = param as string) != null)
                return MarshalSafe.StringToPtr(@string, Encoding.Unicode);
            else if (array != null)
                return MarshalSafe.ArrayToPtr(array);
            else if ((convert = param as IConvertible) != null)
                return new SafeNoCleanupNecessaryHandle((IntPtr)convert.ToInt32(null));

            // Anything else is treated as a structure and copied into native memory owned by the
            // returned handle.
            return Alloc(param, true);
        }

        /// <summary>
        /// This is the native thread id, which differs from Thread.ManagedThreadId.
        /// </summary>
        public static int GetCurrentThreadId() => MustNotEqual(GetCurrentThreadId_(), 0);

        public static int GetMessageLoopThreadId()
        {
            int processId;
            // This is the thread that created the main window, which is the one running its
            // message loop. The process id output is not used.
            return MustNotEqual(GetWindowThreadProcessId(GetMainWindowHandle(), out processId), 0);
        }

        private static IntPtr GetThreadHandle(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            // Thread has no public native handle, so its private GetNativeHandle method and the
            // returned SafeHandle's m_ptr field are read by reflection. InvalidOperationException
            // is thrown if the runtime lacks either. The handle stays owned by the Thread and must
            // not be closed.
            var getNativeHandleMethod = typeof(Thread).GetMethod("GetNativeHandle", BindingFlags.NonPublic | BindingFlags.Instance);
            if (getNativeHandleMethod == null) { throw new InvalidOperationException(); }
            var safeHandle = getNativeHandleMethod.Invoke(thread, new object[] { });
            var ptrField = safeHandle.GetType().GetField("m_ptr", BindingFlags.NonPublic | BindingFlags.Instance);
            if (ptrField == null) { throw new InvalidOperationException(); }
            return (IntPtr)ptrField.GetValue(safeHandle);
        }
    }
}
