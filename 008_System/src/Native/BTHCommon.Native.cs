/*
 * Declares the private P/Invoke entry points into the Windows CE Bluetooth driver and radio
 * utility, each returning an ERROR status, with the structs and enums their arguments carry. Calls
 * that have a public wrapper under the plain name are imported under an underscore-suffixed name,
 * with EntryPoint set to the native export, so both names can live in this partial class. Only
 * BthGetMode and BthSetMode_ are loaded from the radio utility library; every other call goes to
 * the driver.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    // Windows CE Bluetooth stack (bt_api.h, btdrt.dll; the radio mode in bthutil.dll): the raw
    // calls that BTHCommon.Simple.cs wraps.
    public static partial class Win32
    {
        /// <summary>
        /// Bare library names without paths, so the device's loader resolves them.
        /// </summary>
        const string Btdrt = "btdrt.dll", Bthutil = "bthutil.dll";

        [DllImport(Btdrt)] static extern ERROR BthGetAddress(ushort handle, out BT_ADDR address);
        /// <summary>
        /// The caller sizes the array and passes its length in count; returned receives the count
        /// the driver reports, and [Out] copies the filled entries back into the managed array.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthGetBasebandConnections(int count, [Out] BASEBAND_CONNECTION[] connections, out int returned);
        /// <summary>
        /// Same pattern as the connection list: the caller-sized array, its length in count, and
        /// the filled count in returned.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthGetBasebandHandles(int count, [Out] ushort[] handles, out int returned);
        [DllImport(Btdrt)] static extern ERROR BthGetCurrentMode(ref BT_ADDR address, out BTH_MODE mode);
        [DllImport(Btdrt)] static extern ERROR BthGetHardwareStatus(out HCI_HARDWARE status);
        /// <summary>
        /// The 16-byte link key travels in a Guid, which has the same size; ref passes the caller's
        /// value in and copies the result back.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthGetLinkKey(ref BT_ADDR address, ref Guid key);
        [DllImport(Bthutil)] static extern ERROR BthGetMode(out BTH_RADIO_MODE mode);
        [DllImport(Btdrt, EntryPoint = "BthGetPINRequest")] static extern ERROR BthGetPINRequest_(ref BT_ADDR address);
        [DllImport(Btdrt)] static extern ERROR BthGetRemoteCOD(ref BT_ADDR address, ref uint cod);
        /// <summary>
        /// pinLength is passed apart from the array, so only that many leading bytes of pin form
        /// the PIN.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthPairRequest(ref BT_ADDR address, int pinLength, byte[] pin);
        [DllImport(Btdrt)] static extern ERROR BthReadAuthenticationEnable(out byte enable);
        [DllImport(Btdrt)] static extern ERROR BthReadCOD(out uint cod);
        [DllImport(Btdrt)] static extern ERROR BthReadLocalAddr(ref BT_ADDR address);
        [DllImport(Btdrt)] static extern ERROR BthReadLinkPolicySettings(ref BT_ADDR address, out BTH_LINK_POLICY settings);
        /// <summary>
        /// Each out parameter fills one field of BTH_LOCAL_VERSION below, in the same order.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthReadLocalVersion(out byte hciVersion, out ushort hciRevision, out LMP_VERSION lmpVersion, out ushort lmpSubVersion, out BTH_MANUFACTURER manufacturer, out LMP_FEATURES lmpFeatures);
        [DllImport(Btdrt)] static extern ERROR BthReadPageTimeout(out ushort timeout);
        [DllImport(Btdrt)] static extern ERROR BthReadRSSI(ref BT_ADDR address, out byte rssi);
        [DllImport(Btdrt)] static extern ERROR BthReadRemoteVersion(ref BT_ADDR address, out LMP_VERSION lmpVersion, out ushort lmpSubVersion, out BTH_MANUFACTURER manufacturer, out LMP_FEATURES lmpFeatures);
        [DllImport(Btdrt)] static extern ERROR BthReadScanEnableMask(out BTH_SCAN_MODE mask);
        [DllImport(Btdrt, EntryPoint = "BthRefusePINRequest")] static extern ERROR BthRefusePINRequest_(ref BT_ADDR address);
        /// <summary>
        /// bufferLength is the byte count of name, and required receives the size the driver asks
        /// for. [Out] copies the filled bytes back.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthRemoteNameQuery(ref BT_ADDR address, int bufferLength, out int required, [Out] byte[] name);
        [DllImport(Btdrt, EntryPoint = "BthRevokeLinkKey")] static extern ERROR BthRevokeLinkKey_(ref BT_ADDR address);
        [DllImport(Btdrt, EntryPoint = "BthRevokePIN")] static extern ERROR BthRevokePIN_(ref BT_ADDR address);
        /// <summary>
        /// The managed bool is marshalled by default as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(Btdrt, EntryPoint = "BthSetEncryption")] static extern ERROR BthSetEncryption_(ref BT_ADDR address, bool on);
        [DllImport(Btdrt, EntryPoint = "BthSetInquiryFilter")] static extern ERROR BthSetInquiryFilter_(ref BT_ADDR address);
        [DllImport(Btdrt, EntryPoint = "BthSetLinkKey")] static extern ERROR BthSetLinkKey_(ref BT_ADDR address, ref Guid key);
        /// <summary>
        /// The radio mode is set through the utility library, the same library BthGetMode reads it
        /// from.
        /// </summary>
        [DllImport(Bthutil, EntryPoint = "BthSetMode")] static extern ERROR BthSetMode_(BTH_RADIO_MODE mode);
        [DllImport(Btdrt)] static extern ERROR BthSetPIN(ref BT_ADDR address, int pinLength, byte[] pin);
        [DllImport(Btdrt, EntryPoint = "BthTerminateIdleConnections")] static extern ERROR BthTerminateIdleConnections_();
        /// <summary>
        /// The enable flag crosses as a single byte, the same width BthReadAuthenticationEnable
        /// returns.
        /// </summary>
        [DllImport(Btdrt)] static extern ERROR BthWriteAuthenticationEnable(byte enable);
        [DllImport(Btdrt, EntryPoint = "BthWriteCOD")] static extern ERROR BthWriteCOD_(uint cod);
        [DllImport(Btdrt, EntryPoint = "BthWriteLinkPolicySettings")] static extern ERROR BthWriteLinkPolicySettings_(ref BT_ADDR address, BTH_LINK_POLICY settings);
        [DllImport(Btdrt)] static extern ERROR BthWritePageTimeout(ushort timeout);
        [DllImport(Btdrt, EntryPoint = "BthWriteScanEnableMask")] static extern ERROR BthWriteScanEnableMask_(BTH_SCAN_MODE mask);
    }

    /// <summary>One baseband link (bt_api.h BASEBAND_CONNECTION).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BASEBAND_CONNECTION
    {
        /// <summary>
        /// Field order and types must match the native struct, because BthGetBasebandConnections
        /// fills the array using this sequential layout.
        /// </summary>
        public ushort Connection;
        public BT_ADDR Address;
        public int DataPacketsPending;
        /// <summary>Bit 0 link type, 1 encrypted, 2 authenticated, 3-5 mode.</summary>
        public uint Flags;
    }

    /// <summary>Stack states (bt_api.h HCI_HARDWARE_*).</summary>
    public enum HCI_HARDWARE : int { UNKNOWN = 0, NOT_PRESENT = 1, INITIALIZING = 2, RUNNING = 3, SHUTDOWN = 4, ERROR = 5 }

    /// <summary>Radio modes (bthutil.h BTH_POWER_OFF, BTH_CONNECTABLE, BTH_DISCOVERABLE).</summary>
    public enum BTH_RADIO_MODE : int { POWER_OFF = 0, CONNECTABLE = 1, DISCOVERABLE = 2 }

    /// <summary>HCI link policy bits.</summary>
    [Flags]
    public enum BTH_LINK_POLICY : ushort { ROLE_SWITCH = 0x1, HOLD = 0x2, SNIFF = 0x4, PARK = 0x8 }

    /// <summary>HCI scan enable bits.</summary>
    [Flags]
    public enum BTH_SCAN_MODE : byte { NONE = 0, INQUIRY = 0x1, PAGE = 0x2 }

    /// <summary>The local controller's versions, as BthReadLocalVersion reports them.</summary>
    public struct BTH_LOCAL_VERSION
    {
        public byte HciVersion;
        public ushort HciRevision;
        public LMP_VERSION LmpVersion;
        public ushort LmpSubVersion;
        public BTH_MANUFACTURER Manufacturer;
        public LMP_FEATURES LmpSupportedFeatures;
    }

    /// <summary>A remote controller's versions, as BthReadRemoteVersion reports them.</summary>
    public struct BTH_REMOTE_VERSION
    {
        public LMP_VERSION LmpVersion;
        public ushort LmpSubVersion;
        public BTH_MANUFACTURER Manufacturer;
        public LMP_FEATURES LmpSupportedFeatures;
    }
}
