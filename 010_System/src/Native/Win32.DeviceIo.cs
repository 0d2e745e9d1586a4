/*
 * The device I/O layer: CTL_CODE builds a control code, and four TryDeviceIoControl overloads
 * differ only in how the input and output buffers are prepared around one DeviceIoControl call.
 * Each overload returns that call's success flag rather than throwing. Message monitors are added
 * to and removed from the single shared MessageMonitorWindow.Default. RegisterDeviceNotification
 * wraps the native registration in a SafeNotifyHandle.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    // Device I/O and notification members the device management classes call; they follow 012's
    // copies (Win32.ThreadsProcessesAndFonts.cs, Win32.BitmapsAndDeviceIo.cs, Win32.PrintCursorSerialAndWindows.cs, Win32+DeviceManagement.cs) in the types 010's callers pass.
    public static partial class Win32
    {
        /// <summary>
        /// The bits are laid out as device type 16 and up, access 14–15, function 2–13 and transfer
        /// type 0–1, with no masking, so every argument must fit its field. For example,
        /// CTL_CODE(0x22, 0x800, 0, 0) gives 0x220000 | 0x2000 = 0x222000.
        /// </summary>
        public static uint CTL_CODE(uint deviceType, uint function, uint transferType, uint access)
        {
            return ((deviceType << 16) | (access << 14) | (function << 2) | transferType);
        }

        /// <summary>The same buffer serves as both input and output for the control code.</summary>
        internal static bool TryDeviceIoControl(SafeHandle hDevice, IOCTL controlCode, SafeHandle hBuffer, int bufferSize, out int bytesReturned)
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            if (hBuffer == null) { throw new ArgumentNullException("hBuffer"); }
            // bufferSize is used as both the input and the output length, and bytesReturned
            // reports how much the device wrote back.
            return DeviceIoControl(hDevice, controlCode, hBuffer, bufferSize, hBuffer, bufferSize, out bytesReturned, null);
        }

        /// <summary>The value is the input; the output goes to the caller's buffer.</summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T value, SafeHandle hBuffer, int bufferSize, out int bytesReturned) where T : struct
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            // The input length is Marshal.SizeOf(T). The native copy of the value lives only until
            // the using block ends, after DeviceIoControl has returned.
            using (var hValue = Alloc(value, true))
                return DeviceIoControl(hDevice, controlCode, hValue, Marshal.SizeOf(typeof(T)), hBuffer, bufferSize, out bytesReturned, null);
        }

        /// <summary>The value is sent and the structure the device writes back in its place is returned.</summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T value, out T result) where T : struct
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            var size = Marshal.SizeOf(typeof(T));
            using (var hBuffer = Alloc(value, true))
            {
                var success = DeviceIoControl(hDevice, controlCode, hBuffer, size, hBuffer, size, out _, null);
                // The buffer is read back whether or not the call succeeded, so on failure result
                // may just hold the value that was sent; check the returned bool first.
                result = hBuffer.ToStruct<T>();
                return success;
            }
        }

        /// <summary>A control code without input that fills one structure.</summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, out T result) where T : struct
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            using (var hBuffer = Alloc<T>())
            {
                // An input length of 0 means the device reads nothing. result is read even on
                // failure, so it is only meaningful when success is true.
                var success = DeviceIoControl(hDevice, controlCode, hBuffer, 0, hBuffer, Marshal.SizeOf(typeof(T)), out _, null);
                result = hBuffer.ToStruct<T>();
                return success;
            }
        }

        public static void AddMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) { throw new ArgumentNullException("messageMonitor"); }
            // Every monitor shares the one hidden window, so adding one here affects no other
            // window.
            MessageMonitorWindow.Default.AddMessageMonitor(messageMonitor);
        }

        public static bool RemoveMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) { throw new ArgumentNullException("messageMonitor"); }
            return MessageMonitorWindow.Default.RemoveMessageMonitor(messageMonitor);
        }

        public static SafeHandle RegisterDeviceNotification(IntPtr hRecipient, SafeHandle notificationFilter, DEVICE_NOTIFY flags)
        {
            if (notificationFilter == null)
                throw new ArgumentNullException("notificationFilter");
            if (notificationFilter.IsInvalid)
                throw new ArgumentException("Handle is invalid", "notificationFilter");

            // Zero is RegisterDeviceNotification's failure value, which MustNotEqual checks for.
            // The registration is then owned by the returned SafeNotifyHandle.
            IntPtr result = MustNotEqual<IntPtr>(RegisterDeviceNotification_(hRecipient, notificationFilter.DangerousGetHandle(), flags), IntPtr.Zero);
            return new SafeNotifyHandle(result);
        }
    }
}
