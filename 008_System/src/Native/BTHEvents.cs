/*
 * Sets up a Windows CE message queue, asks the Bluetooth driver to post chosen event classes into
 * it, and reads the posted BTEVENT records back out. CreateMsgQueue must come first, because
 * RequestBluetoothNotifications takes its handle. Releasing the notification handle calls
 * StopBluetoothNotifications. Each event carries an id and a 64-byte payload that holds one of the
 * event structs declared here.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    // Windows CE Bluetooth event notifications (bt_api.h, btdrt.dll) delivered through a point-to-
    // point message queue (msgqueue.h, coredll.dll): what BluetoothEventMonitor reads. The three
    // wrappers are moved here from Win32.EditButtonGpsNetwork.cs and Win32.BitmapsDevicesBluetooth.cs.
    public static partial class Win32
    {
        const string Coredll = "coredll.dll";

        public static SafeHandle CreateMsgQueue(string name, ref MSGQUEUEOPTIONS options)
        {
            // CreateMsgQueue returns null on failure, so the raw handle passes through
            // MustNotEqual against IntPtr.Zero before it is wrapped. The wrapper is created as
            // owner of the handle.
            IntPtr result = MustNotEqual(CreateMsgQueue_(name, ref options), IntPtr.Zero);
            return new SafeMessageQueueHandle(result, true);
        }

        public static bool ReadMsgQueue(SafeHandle hMsgQ, SafeHandle buffer, int buffSize, out int bytesRead, int timeout, out int flags)
        {
            // Only the raw pointers are passed, so both SafeHandles must stay alive for the whole
            // read. The native call writes up to buffSize bytes, so the buffer must be at least
            // that large.
            return ReadMsgQueue(hMsgQ.DangerousGetHandle(), buffer.DangerousGetHandle(), buffSize, out bytesRead, timeout, out flags);
        }

        internal static SafeHandle RequestBluetoothNotifications(BTE_CLASS eventClass, SafeHandle hMsgQ)
        {
            // eventClass may combine flags; for example CONNECTIONS | PAIRING = 5 asks for both
            // groups in one request.
            IntPtr hNotify = MustNotEqual(RequestBluetoothNotifications(eventClass, hMsgQ.DangerousGetHandle()),
                                          IntPtr.Zero);

            // Created as owner, so disposing the handle ends the request through ReleaseHandle.
            return new SafeBluetoothNotificationsHandle(hNotify, true);
        }

        /// <summary>
        /// SetLastError lets callers read the Win32 error after a failed call through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport(Coredll, EntryPoint = "CreateMsgQueue", CharSet = CharSet.Unicode, SetLastError = true)] static extern IntPtr CreateMsgQueue_(string name, ref MSGQUEUEOPTIONS options);
        [DllImport(Coredll, SetLastError = true)] static extern bool ReadMsgQueue(IntPtr hMsgQ, IntPtr buffer, int bufferSize, out int bytesRead, int timeout, out int flags);
        [DllImport(Coredll, SetLastError = true)] internal static extern bool CloseMsgQueue(IntPtr hMsgQ);
        [DllImport(Btdrt, SetLastError = true)] static extern IntPtr RequestBluetoothNotifications(BTE_CLASS eventClass, IntPtr hMsgQ);
        [DllImport(Btdrt, SetLastError = true)] internal static extern bool StopBluetoothNotifications(IntPtr hNotify);
    }

    /// <summary>Closes a notification request with StopBluetoothNotifications.</summary>
    internal sealed class SafeBluetoothNotificationsHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Zero and -1 count as invalid, so ReleaseHandle runs only for other handle values.
        /// </summary>
        public SafeBluetoothNotificationsHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); }
        protected override bool ReleaseHandle() { return Win32.StopBluetoothNotifications(handle); }
    }

    /// <summary>msgqueue.h MSGQUEUEOPTIONS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MSGQUEUEOPTIONS
    {
        /// <summary>
        /// Size must hold the struct's byte size: 20 here, with five 4-byte fields. A whole BTEVENT
        /// takes 4 + 4 + 64 = 72 bytes, which MaxMessageSize has to allow for.
        /// </summary>
        public int Size;
        public MSGQUEUE Flags;
        public int MaxMessages;
        public int MaxMessageSize;
        /// <summary>
        /// Nonzero opens the reading end of the queue; zero opens the writing end.
        /// </summary>
        public int ReadAccess;
    }

    /// <summary>msgqueue.h MSGQUEUE_* flags.</summary>
    [Flags]
    public enum MSGQUEUE : int { NONE = 0, NOPRECOMMIT = 1, ALLOW_BROKEN = 2 }

    /// <summary>bt_api.h BTE_CLASS_*: the groups of events asked for.</summary>
    [Flags]
    public enum BTE_CLASS : int { CONNECTIONS = 1, DEVICE = 2, PAIRING = 4, STACK = 8, AVDTP = 16, SERVICE = 32 }

    /// <summary>bt_api.h BTE_*: the event ids.</summary>
    public enum BTE : int
    {
        /// <summary>
        /// The ids are grouped by hundreds, one hundred for each kind of event.
        /// </summary>
        CONNECTION = 100, DISCONNECTION = 101, ROLE_SWITCH = 102, MODE_CHANGE = 103, PAGE_TIMEOUT = 104,
        KEY_NOTIFY = 200, KEY_REVOKED = 201, LOCAL_NAME = 300, COD = 301, STACK_UP = 400, STACK_DOWN = 401,
        AVDTP_STATE = 500, AN_CONNECTIONS = 600,
    }

    /// <summary>bt_api.h BTEVENT: the id and up to 64 bytes of its BT_*_EVENT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BTEVENT
    {
        public BTE EventId;
        public int Reserved;
        /// <summary>
        /// The payload is fixed at 64 bytes, so the struct's size stays constant; it is read as
        /// whichever event struct EventId names.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] EventData;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_CONNECT_EVENT
    {
        public int Size;
        public ushort Connection;
        public BT_ADDR Address;
        public byte LinkType;
        public byte EncryptMode;
    }

    /// <summary>HCI disconnection reasons (Bluetooth core, HCI error codes).</summary>
    public enum BT_DISCONNECT_REASON : byte
    {
        AUTHENTICATION_FAILURE = 0x05, CONNECTION_TIMEOUT = 0x08, REMOTE_USER_TERMINATED = 0x13,
        REMOTE_LOW_RESOURCES = 0x14, REMOTE_POWER_OFF = 0x15, LOCAL_HOST_TERMINATED = 0x16,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_DISCONNECT_EVENT
    {
        public int Size;
        public ushort Connection;
        public BT_DISCONNECT_REASON Reason;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_ROLE_SWITCH_EVENT
    {
        public int Size;
        public BT_ADDR Address;
        public uint Role;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_MODE_CHANGE_EVENT
    {
        public int Size;
        public ushort Connection;
        public BT_ADDR Address;
        public BTH_MODE Mode;
        public ushort Interval;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_LINK_KEY_EVENT
    {
        public int Size;
        public BT_ADDR Address;
        /// <summary>
        /// Exactly 16 bytes, the length of a Bluetooth link key.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] LinkKey;
        public byte KeyType;
    }

    /// <summary>AVDTP stream states.</summary>
    public enum BT_AVDTP_STATE : int { DISCONNECTED = 0, CONNECTED = 1, STREAMING = 2, SUSPENDED = 3 }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_AVDTP_STATE_CHANGE
    {
        public int Size;
        public BT_ADDR Address;
        public BT_AVDTP_STATE State;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BT_PAN_NUM_CONNECTIONS
    {
        public int Size;
        public uint NumConnections;
    }

    public static class BT_ADDRExtends
    {
        /// <summary>The six address bytes, least significant first.</summary>
        public static byte[] ToByteArray(this BT_ADDR address)
        {
            var result = new byte[6];
            // BitConverter gives eight bytes in machine order. On a little-endian device, address
            // 0x0000A1B2C3D4E5F6 yields F6 E5 D4 C3 B2 A1, and the two top bytes are dropped.
            Array.Copy(BitConverter.GetBytes(address.ToInt64()), result, 6);
            return result;
        }
    }
}
