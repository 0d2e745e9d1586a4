/*
 * Declares the managed shapes of Windows device-management structures and constants from dbt.h,
 * setupapi.h, cfgmgr32.h and cfg.h, and the setupapi.dll P/Invoke entry points that the device
 * information set code calls. The DEV_BROADCAST_* structs describe WM_DEVICECHANGE payloads. Each
 * one begins with the same Size, DeviceType, Reserved fields that DEV_BROADCAST_HDR declares, so a
 * payload can be read as the header first, and its DeviceType then decides which full struct fits.
 * The SP_* structs are passed by ref to SetupDi calls, which check their Size field, so callers
 * set it before each call. The enums hold the flag, property, event and return values that the
 * calls take or give back.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native.DeviceManagement
{
    /// <summary>dbt.h DEV_BROADCAST_DEVICEINTERFACE with the device path inline.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DEV_BROADCAST_DEVICEINTERFACE
    {
        /// <summary>
        /// Byte count of the whole structure. Windows fills it in a received broadcast, and a
        /// caller that passes this struct to Windows sets it to Marshal.SizeOf of the struct.
        /// </summary>
        public int Size;
        /// <summary>
        /// Tells which DEV_BROADCAST_* layout the rest of the memory follows; for this struct it is
        /// DBT_DEVTYP.DeviceInterface.
        /// </summary>
        public DBT_DEVTYP DeviceType;
        /// <summary>
        /// Private and never assigned, so it always marshals as zero.
        /// </summary>
        private uint Reserved;
        /// <summary>
        /// Interface class of the device; when registering for notifications, it picks which
        /// interface class to hear about.
        /// </summary>
        public Guid ClassGuid;
        /// <summary>
        /// With CharSet.Unicode, the name is marshalled inline as a fixed array of 255 UTF-16
        /// characters (510 bytes), in place of the native variable-length array, so the struct has
        /// one fixed marshalled size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string Name;
    }

    /// <summary>dbt.h DEV_BROADCAST_HDR, the header every device broadcast starts with.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_HDR
    {
        /// <summary>
        /// Every other DEV_BROADCAST_* struct in this file begins with these three fields in this
        /// order, so the header can be read from any broadcast before its full type is known.
        /// </summary>
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
    }

    /// <summary>dbt.h DEV_BROADCAST_OEM.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_OEM
    {
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
        public uint Identifier;
        public uint SuppFunc;
    }

    /// <summary>dbt.h DEV_BROADCAST_DEVNODE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_DEVNODE
    {
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
        /// <summary>
        /// Devnode handle of the device, in the form that cfgmgr32 calls take it.
        /// </summary>
        public uint DevNode;
    }

    /// <summary>dbt.h DEV_BROADCAST_PORT with the port name inline.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DEV_BROADCAST_PORT
    {
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
        /// <summary>
        /// Port name inline as 255 UTF-16 characters, in the same fixed-array form as
        /// DEV_BROADCAST_DEVICEINTERFACE.Name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string Name;
    }

    /// <summary>dbt.h DEV_BROADCAST_NET.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_NET
    {
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
        public uint Resource;
        public uint Flags;
    }

    /// <summary>dbt.h DEV_BROADCAST_HANDLE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_HANDLE
    {
        public int Size;
        public DBT_DEVTYP DeviceType;
        private uint Reserved;
        /// <summary>
        /// Handle and DevNotify are pointer-sized, so the offsets of the later fields differ
        /// between 32-bit and 64-bit processes; declaring them as IntPtr keeps the layout right on
        /// both.
        /// </summary>
        public IntPtr Handle;
        public IntPtr DevNotify;
        public Guid EventGuid;
        /// <summary>
        /// Offset of an optional name within the data; it is used with DBT.CUSTOMEVENT.
        /// </summary>
        public int NameOffset;
        /// <summary>
        /// The native data is variable-length, but only one byte is marshalled here, so any custom
        /// event data beyond the first byte has to be read from the raw broadcast pointer rather
        /// than from this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] Data;
    }

    /// <summary>SetupDiGetClassDevs flags.</summary>
    [Flags]
    public enum DIGCF : uint
    {
        /// <summary>
        /// Present limits the set to devices attached now. Combine it with DeviceInterface to
        /// enumerate by interface class GUID, or with AllClasses to ignore the class GUID, which
        /// the IntPtr overload of SetupDiGetClassDevs can then pass as IntPtr.Zero.
        /// </summary>
        Present = 0x00000002,
        AllClasses = 0x00000004,
        DeviceInterface = 0x00000010,
    }

    /// <summary>SetupDiGetDeviceRegistryProperty properties (SPDRP_*).</summary>
    public enum DRP : uint
    {
        /// <summary>
        /// The values are the SPDRP_ property indices. The data type each returns differs:
        /// HardwareIds and CompatibleIds come back as REG_MULTI_SZ, while FriendlyName and
        /// DeviceDesc come back as REG_SZ.
        /// </summary>
        DeviceDesc = 0x00,
        HardwareIds = 0x01,
        CompatibleIds = 0x02,
        Service = 0x04,
        ClassGuid = 0x08,
        Driver = 0x09,
        ConfigFlags = 0x0A,
        Mfg = 0x0B,
        FriendlyName = 0x0C,
        LocationInformation = 0x0D,
        PhysicalDeviceObjectName = 0x0E,
        Capabilities = 0x0F,
        UINumber = 0x10,
        UpperFilters = 0x11,
        LowerFilters = 0x12,
        BusTypeGuid = 0x13,
        LegacyBusType = 0x14,
        BusNumber = 0x15,
        EnumeratorName = 0x16,
        Security = 0x17,
        SecuritySds = 0x18,
        DeviceType = 0x19,
        Exclusive = 0x1A,
        Characteristics = 0x1B,
        Address = 0x1C,
        UINumberDescFormat = 0x1D,
        DevicePowerData = 0x1E,
        RemovalPolicy = 0x1F,
        RemovalPolicyHwDefault = 0x20,
        RemovalPolicyOverride = 0x21,
        InstallState = 0x22,
        LocationPaths = 0x23,
    }

    /// <summary>WM_DEVICECHANGE event types (dbt.h).</summary>
    public enum DBT : uint
    {
        /// <summary>
        /// DEVNODES_CHANGED and the config values arrive with no payload. The values from
        /// DEVICEARRIVAL to CUSTOMEVENT carry a pointer in lParam to a broadcast that starts with
        /// DEV_BROADCAST_HDR.
        /// </summary>
        DEVNODES_CHANGED = 0x0007,
        QUERYCHANGECONFIG = 0x0017,
        CONFIGCHANGED = 0x0018,
        CONFIGCHANGECANCELED = 0x0019,
        /// <summary>
        /// A window can refuse DEVICEQUERYREMOVE by returning BROADCAST_QUERY_DENY;
        /// DEVICEREMOVECOMPLETE arrives after the device is already gone.
        /// </summary>
        DEVICEARRIVAL = 0x8000,
        DEVICEQUERYREMOVE = 0x8001,
        DEVICEQUERYREMOVEFAILED = 0x8002,
        DEVICEREMOVEPENDING = 0x8003,
        DEVICEREMOVECOMPLETE = 0x8004,
        DEVICETYPESPECIFIC = 0x8005,
        CUSTOMEVENT = 0x8006,
        USERDEFINED = 0xFFFF,
    }

    /// <summary>dbch_devicetype values (dbt.h).</summary>
    public enum DBT_DEVTYP : uint
    {
        /// <summary>
        /// Volume has a value but no struct in this file; each of the other values matches one
        /// DEV_BROADCAST_* struct above.
        /// </summary>
        Oem = 0x00000000,
        DevNode = 0x00000001,
        Volume = 0x00000002,
        Port = 0x00000003,
        Net = 0x00000004,
        DeviceInterface = 0x00000005,
        Handle = 0x00000006,
    }
}

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>setupapi.h SP_DEVICE_INTERFACE_DATA. Size must be set to the marshalled size.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SP_DEVICE_INTERFACE_DATA
    {
        /// <summary>
        /// Set this to Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)) before each call. Because
        /// Reserved is pointer-sized, that is 28 in a 32-bit process and 32 in a 64-bit one, and
        /// SetupDi calls fail with any other value.
        /// </summary>
        public int Size;
        public Guid InterfaceClassGuid;
        /// <summary>
        /// Interface state as SPINT bits, filled in by SetupDiEnumDeviceInterfaces.
        /// </summary>
        public SPINT Flags;
        private IntPtr Reserved;
    }

    /// <summary>
    /// setupapi.h SP_DEVICE_INTERFACE_DETAIL_DATA with the device path inline. Size holds the size of
    /// the native header, not of this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SP_DEVICE_INTERFACE_DETAIL_DATA
    {
        /// <summary>
        /// For the Unicode form, the native header is 8 bytes in a 64-bit process and 6 in a 32-bit
        /// one (a DWORD plus one WCHAR). Passing Marshal.SizeOf of this struct here instead makes
        /// SetupDiGetDeviceInterfaceDetail fail.
        /// </summary>
        public int Size;
        /// <summary>
        /// A path that fits in these 256 characters is returned inline; the requiredSize out value
        /// of the detail call tells how much space a longer path would need.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DevicePath;
    }

    /// <summary>setupapi.h SP_DRVINFO_DATA (version 2).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SP_DRVINFO_DATA
    {
        /// <summary>
        /// Set to Marshal.SizeOf of this struct. The DriverDate and DriverVersion fields make it
        /// the version-2 size that the W functions accept.
        /// </summary>
        public int Size;
        public uint DriverType;
        private IntPtr Reserved;
        /// <summary>
        /// Each string is an inline buffer of 256 characters, marshalled as UTF-16 under
        /// CharSet.Auto on Windows.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string MfgName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProviderName;
        public System.Runtime.InteropServices.ComTypes.FILETIME DriverDate;
        /// <summary>
        /// Packs four 16-bit parts, most significant first: major in bits 48-63, then minor, build
        /// and revision. For example, 0x000A000000000001 reads as 10.0.0.1.
        /// </summary>
        public ulong DriverVersion;
    }

    /// <summary>Driver list types.</summary>
    public enum SPDIT : uint
    {
    }

    /// <summary>Scope of a device's registry key.</summary>
    public enum DICS_FLAG : uint
    {
        /// <summary>
        /// Selects the key shared by all hardware profiles; it is used as the scope with
        /// SetupDiOpenDevRegKey.
        /// </summary>
        GLOBAL = 0x00000001,
    }

    /// <summary>Which registry key of a device: its hardware key.</summary>
    public enum DIREG_DEV : uint
    {
        /// <summary>
        /// Opens the device's hardware key rather than its driver (software) key.
        /// </summary>
        DEVICE = 0x00000001,
    }

    /// <summary>Configuration manager return codes (cfgmgr32.h CR_*).</summary>
    public enum CONFIGRET : uint
    {
        /// <summary>
        /// Only SUCCESS means the call worked. BUFFER_SMALL tells the caller to retry with a larger
        /// buffer, and any other value is a failure code.
        /// </summary>
        SUCCESS = 0x00,
        DEFAULT = 0x01,
        OUT_OF_MEMORY = 0x02,
        INVALID_POINTER = 0x03,
        INVALID_FLAG = 0x04,
        INVALID_DEVNODE = 0x05,
        INVALID_RES_DES = 0x06,
        INVALID_LOG_CONF = 0x07,
        INVALID_ARBITRATOR = 0x08,
        INVALID_NODELIST = 0x09,
        DEVNODE_HAS_REQS = 0x0A,
        INVALID_RESOURCEID = 0x0B,
        DLVXD_NOT_FOUND = 0x0C,
        NO_SUCH_DEVNODE = 0x0D,
        NO_MORE_LOG_CONF = 0x0E,
        NO_MORE_RES_DES = 0x0F,
        ALREADY_SUCH_DEVNODE = 0x10,
        INVALID_RANGE_LIST = 0x11,
        INVALID_RANGE = 0x12,
        FAILURE = 0x13,
        NO_SUCH_LOGICAL_DEV = 0x14,
        CREATE_BLOCKED = 0x15,
        NOT_SYSTEM_VM = 0x16,
        REMOVE_VETOED = 0x17,
        APM_VETOED = 0x18,
        INVALID_LOAD_TYPE = 0x19,
        BUFFER_SMALL = 0x1A,
        NO_ARBITRATOR = 0x1B,
        NO_REGISTRY_HANDLE = 0x1C,
        REGISTRY_ERROR = 0x1D,
        INVALID_DEVICE_ID = 0x1E,
        INVALID_DATA = 0x1F,
        INVALID_API = 0x20,
        DEVLOADER_NOT_READY = 0x21,
        NEED_RESTART = 0x22,
        NO_MORE_HW_PROFILES = 0x23,
        DEVICE_NOT_THERE = 0x24,
        NO_SUCH_VALUE = 0x25,
        WRONG_TYPE = 0x26,
        INVALID_PRIORITY = 0x27,
        NOT_DISABLEABLE = 0x28,
        FREE_RESOURCES = 0x29,
        QUERY_VETOED = 0x2A,
        CANT_SHARE_IRQ = 0x2B,
        NO_DEPENDENT = 0x2C,
        SAME_RESOURCES = 0x2D,
        NO_SUCH_REGISTRY_KEY = 0x2E,
        INVALID_MACHINENAME = 0x2F,
        REMOTE_COMM_FAILURE = 0x30,
        MACHINE_UNAVAILABLE = 0x31,
        NO_CM_SERVICES = 0x32,
        ACCESS_DENIED = 0x33,
        CALL_NOT_IMPLEMENTED = 0x34,
        INVALID_PROPERTY = 0x35,
        DEVICE_INTERFACE_ACTIVE = 0x36,
        NO_SUCH_DEVICE_INTERFACE = 0x37,
        INVALID_REFERENCE_STRING = 0x38,
        INVALID_CONFLICT_LIST = 0x39,
        INVALID_INDEX = 0x3A,
        INVALID_STRUCTURE_SIZE = 0x3B,
    }

    /// <summary>Device problem codes (cfg.h CM_PROB_*); NONE when the device has no problem.</summary>
    public enum CM_PROB : uint
    {
        /// <summary>
        /// A problem code means something only when the device's status has DN.HAS_PROBLEM set.
        /// </summary>
        NONE = 0x00,
        NOT_CONFIGURED = 0x01,
        DEVLOADER_FAILED = 0x02,
        OUT_OF_MEMORY = 0x03,
        ENTRY_IS_WRONG_TYPE = 0x04,
        LACKED_ARBITRATOR = 0x05,
        BOOT_CONFIG_CONFLICT = 0x06,
        FAILED_FILTER = 0x07,
        DEVLOADER_NOT_FOUND = 0x08,
        INVALID_DATA = 0x09,
        FAILED_START = 0x0A,
        LIAR = 0x0B,
        NORMAL_CONFLICT = 0x0C,
        NOT_VERIFIED = 0x0D,
        NEED_RESTART = 0x0E,
        REENUMERATION = 0x0F,
        PARTIAL_LOG_CONF = 0x10,
        UNKNOWN_RESOURCE = 0x11,
        REINSTALL = 0x12,
        REGISTRY = 0x13,
        VXDLDR = 0x14,
        WILL_BE_REMOVED = 0x15,
        DISABLED = 0x16,
        DEVLOADER_NOT_READY = 0x17,
        DEVICE_NOT_THERE = 0x18,
        MOVED = 0x19,
        TOO_EARLY = 0x1A,
        NO_VALID_LOG_CONF = 0x1B,
        FAILED_INSTALL = 0x1C,
        HARDWARE_DISABLED = 0x1D,
        CANT_SHARE_IRQ = 0x1E,
        FAILED_ADD = 0x1F,
        DISABLED_SERVICE = 0x20,
        TRANSLATION_FAILED = 0x21,
        NO_SOFTCONFIG = 0x22,
        BIOS_TABLE = 0x23,
        IRQ_TRANSLATION_FAILED = 0x24,
        FAILED_DRIVER_ENTRY = 0x25,
        DRIVER_FAILED_PRIOR_UNLOAD = 0x26,
        DRIVER_FAILED_LOAD = 0x27,
        DRIVER_SERVICE_KEY_INVALID = 0x28,
        LEGACY_SERVICE_NO_DEVICES = 0x29,
        DUPLICATE_DEVICE = 0x2A,
        FAILED_POST_START = 0x2B,
        HALTED = 0x2C,
        PHANTOM = 0x2D,
        SYSTEM_SHUTDOWN = 0x2E,
        HELD_FOR_EJECT = 0x2F,
        DRIVER_BLOCKED = 0x30,
        REGISTRY_TOO_LARGE = 0x31,
        SETPROPERTIES_FAILED = 0x32,
    }

    /// <summary>Device node status flags (cfg.h DN_*).</summary>
    [Flags]
    public enum DN : uint
    {
        /// <summary>
        /// Status is a bit set, and the real status has many bits not named here, so test a bit
        /// with a mask such as (status &amp; DN.HAS_PROBLEM) != 0 rather than by equality.
        /// </summary>
        HAS_PROBLEM = 0x00000400,
        WILL_BE_REMOVED = 0x00040000,
    }

    /// <summary>CM_Locate_DevNode flags.</summary>
    [Flags]
    public enum CM_LOCATE_DEVNODE : uint
    {
        /// <summary>
        /// NORMAL is zero, so it adds no bits and only present devnodes are located; PHANTOM also
        /// locates devnodes that are not present now.
        /// </summary>
        NORMAL = 0x00000000,
        PHANTOM = 0x00000001,
        CANCELREMOVE = 0x00000002,
        NOVALIDATION = 0x00000004,
    }

    /// <summary>CM_Get_Device_Interface_List flags.</summary>
    public enum CM_GET_DEVICE_INTERFACE_LIST : uint
    {
        /// <summary>
        /// Zero: lists only interfaces that are currently enabled.
        /// </summary>
        PRESENT = 0x00000000,
    }

    /// <summary>CM_Get_Device_ID_List filters.</summary>
    [Flags]
    public enum CM_GETIDLIST_FILTER : uint
    {
    }

    /// <summary>CM_Disable_DevNode flags.</summary>
    [Flags]
    public enum CM_DISABLE : uint
    {
        /// <summary>
        /// Asks that no UI be shown if the disable is vetoed.
        /// </summary>
        UI_NOT_OK = 0x00000004,
    }

    /// <summary>CM_Enumerate_Classes flags.</summary>
    public enum CM_ENUMERATE_CLASSES : uint
    {
        /// <summary>
        /// Enumerates device setup classes rather than interface classes.
        /// </summary>
        INSTALLER = 0x00000000,
    }

    /// <summary>CM_Get_DevNode_Registry_Property properties (CM_DRP_*): each SPDRP value plus one.</summary>
    public enum CM_DRP : uint
    {
    }

    /// <summary>CM_Get_Class_Property flags.</summary>
    public enum CM_CLASS_PROPERTY : uint
    {
    }

    /// <summary>SetupDiGetClassProperty flags.</summary>
    public enum DICLASSPROP : uint
    {
        /// <summary>
        /// Reads properties of a device setup class; it is the flag that SetupDiGetClassProperty
        /// and SetupDiGetClassPropertyKeys take.
        /// </summary>
        INSTALLER = 0x00000001,
    }

    /// <summary>
    /// Bits reported in SP_DEVICE_INTERFACE_DATA.Flags; REMOVED marks an interface that is no
    /// longer valid.
    /// </summary>
    [Flags]
    public enum SPINT : uint { ACTIVE = 1, DEFAULT = 2, REMOVED = 4 }

    /// <summary>
    /// MERGE_MULTISZ asks SetupDiGetCustomDeviceProperty to merge the per-device and
    /// per-hardware-ID values of a REG_MULTI_SZ property.
    /// </summary>
    public enum DICUSTOMDEVPROP : uint { NONE = 0, MERGE_MULTISZ = 1 }

    /// <summary>SetupDiGetClassRegistryProperty properties (SPCRP_*).</summary>
    public enum SPCRP : uint
    {
    }

    /// <summary>SetupDiGetDeviceRegistryProperty properties; the values are those of DRP, which the callers cast.</summary>
    public enum SPDRP : uint { }

    /// <summary>The setupapi.dll functions the device information set classes call.</summary>
    internal static class SetupAPI
    {
        /// <summary>
        /// Every import below sets SetLastError = true, so after a false or invalid return,
        /// Marshal.GetLastWin32Error gives the reason.
        /// </summary>
        const string SetupApi = "setupapi.dll";

        /// <summary>
        /// Like the other buffer-filling calls here, this can be called first with a zero-size
        /// buffer to learn requiredSize. That call fails with ERROR_INSUFFICIENT_BUFFER, and a
        /// second call with a buffer of that size then succeeds.
        /// </summary>
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiBuildClassInfoList(DIBCI flags, [Out] Guid[] classGuidList, int classGuidListSize, out int requiredSize);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiBuildDriverInfoList(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiChangeState(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData);
        /// <summary>
        /// requiredSize is an IntPtr so that IntPtr.Zero can be passed when the needed length is
        /// not wanted.
        /// </summary>
        [DllImport(SetupApi, EntryPoint = "SetupDiClassNameFromGuidW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiClassNameFromGuid(ref Guid classGuid, StringBuilder className, int classNameSize, IntPtr requiredSize);
        /// <summary>
        /// Takes the raw IntPtr handle, unlike the calls that take a SafeHandle, so it can be
        /// called with a handle that is not wrapped in one.
        /// </summary>
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiEnumDeviceInfo(SafeHandle deviceInfoSet, uint memberIndex, ref SP_DEVINFO_DATA deviceInfoData);
        /// <summary>
        /// The overload pairs that take IntPtr versus ref SP_DEVINFO_DATA let the caller pass
        /// IntPtr.Zero to search the whole set instead of one device.
        /// </summary>
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiEnumDeviceInterfaces(SafeHandle deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, uint memberIndex, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiEnumDeviceInterfaces(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref Guid interfaceClassGuid, uint memberIndex, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData);
        [DllImport(SetupApi, EntryPoint = "SetupDiEnumDriverInfoW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiEnumDriverInfo(SafeHandle deviceInfoSet, IntPtr deviceInfoData, SPDIT driverType, uint memberIndex, ref SP_DRVINFO_DATA driverInfoData);
        [DllImport(SetupApi, EntryPoint = "SetupDiEnumDriverInfoW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiEnumDriverInfo(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType, uint memberIndex, ref SP_DRVINFO_DATA driverInfoData);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiGetClassBitmapIndex(ref Guid classGuid, ref int miniIconIndex);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassDescriptionW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetClassDescription(ref Guid classGuid, StringBuilder classDescription, int classDescriptionSize, out int requiredSize);
        /// <summary>
        /// Returns the set as a raw handle, or INVALID_HANDLE_VALUE (-1) on failure, and the set
        /// must be released with SetupDiDestroyDeviceInfoList. The IntPtr overload allows a null
        /// class GUID, as DIGCF.AllClasses needs.
        /// </summary>
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern IntPtr SetupDiGetClassDevs(IntPtr classGuid, string enumerator, IntPtr hwndParent, DIGCF flags);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, DIGCF flags);
        /// <summary>
        /// These W entry points without a CharSet take no strings, so no string marshalling is
        /// involved. propertyType returns the DEVPROP_TYPE that tells how to read the returned
        /// bytes.
        /// </summary>
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassPropertyW", SetLastError = true)] public static extern bool SetupDiGetClassProperty(ref Guid classGuid, ref DEVPROPKEY propertyKey, ref DEVPROP_TYPE propertyType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize, DICLASSPROP flags);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassPropertyKeys", SetLastError = true)] public static extern bool SetupDiGetClassPropertyKeys(ref Guid classGuid, [Out] DEVPROPKEY[] propertyKeyArray, int propertyKeyCount, out int requiredPropertyKeyCount, DICLASSPROP flags);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetClassRegistryPropertyW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetClassRegistryProperty(ref Guid classGuid, SPCRP property, ref Microsoft.Win32.RegistryValueKind propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize, string machineName, IntPtr reserved);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetCustomDevicePropertyW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, string customPropertyName, DICUSTOMDEVPROP flags, ref Microsoft.Win32.RegistryValueKind propertyRegDataType, IntPtr propertyBuffer, int propertyBufferSize, out int requiredSize);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetCustomDevicePropertyW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, string customPropertyName, DICUSTOMDEVPROP flags, ref Microsoft.Win32.RegistryValueKind propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDeviceInstanceIdW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDeviceInstanceId(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, StringBuilder deviceInstanceId, int deviceInstanceIdSize, out int requiredSize);
        /// <summary>
        /// Takes the detail struct by ref with its inline path. Its Size must hold the header size
        /// described on the struct, while deviceInterfaceDetailDataSize gives the space the struct
        /// provides.
        /// </summary>
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDeviceInterfaceDetailW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDeviceInterfaceDetail(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, out int requiredSize, IntPtr deviceInfoData);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDeviceInterfacePropertyW", SetLastError = true)] public static extern bool SetupDiGetDeviceInterfaceProperty(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref DEVPROPKEY propertyKey, ref DEVPROP_TYPE propertyType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize, int flags);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiGetDeviceInterfacePropertyKeys(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, [Out] DEVPROPKEY[] propertyKeyArray, int propertyKeyCount, out int requiredPropertyKeyCount, int flags);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDevicePropertyW", SetLastError = true)] public static extern bool SetupDiGetDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref DEVPROPKEY propertyKey, ref DEVPROP_TYPE propertyType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize, int flags);
        [DllImport(SetupApi, SetLastError = true)] public static extern bool SetupDiGetDevicePropertyKeys(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, [Out] DEVPROPKEY[] propertyKeyArray, int propertyKeyCount, out int requiredPropertyKeyCount, int flags);
        /// <summary>
        /// The IntPtr buffer overload lets the caller pass IntPtr.Zero with size 0 for the size
        /// query; the byte[] overload then reads the value itself.
        /// </summary>
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDeviceRegistryPropertyW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDeviceRegistryProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDRP property, ref Microsoft.Win32.RegistryValueKind propertyRegDataType, IntPtr propertyBuffer, int propertyBufferSize, out int requiredSize);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDeviceRegistryPropertyW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDeviceRegistryProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDRP property, ref Microsoft.Win32.RegistryValueKind propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDriverInfoDetailW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDriverInfoDetail(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref SP_DRVINFO_DATA driverInfoData, ref SP_DRVINFO_DETAIL_DATA driverInfoDetailData, int driverInfoDetailDataSize, out int requiredSize);
        [DllImport(SetupApi, EntryPoint = "SetupDiGetDriverInfoDetailW", CharSet = CharSet.Unicode, SetLastError = true)] public static extern bool SetupDiGetDriverInfoDetail(SafeHandle deviceInfoSet, IntPtr deviceInfoData, ref SP_DRVINFO_DATA driverInfoData, ref SP_DRVINFO_DETAIL_DATA driverInfoDetailData, int driverInfoDetailDataSize, out int requiredSize);
        /// <summary>
        /// Returns a registry key handle that the caller must close, or INVALID_HANDLE_VALUE on
        /// failure. DICS_FLAG.GLOBAL with hwProfile 0 (the current profile) and DIREG_DEV.DEVICE
        /// opens the device's hardware key.
        /// </summary>
        [DllImport(SetupApi, SetLastError = true)] public static extern IntPtr SetupDiOpenDevRegKey(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DICS_FLAG scope, int hwProfile, DIREG_DEV keyType, REGSAM samDesired);
    }
}

namespace System.Native.DeviceManagement.Usb.Headers
{
    internal static class Constants
    {
        /// <summary>The USB headers (usbioctl.h, usbspec.h) pack their structures on byte boundaries.</summary>
        public const int PackingSize = 1;
    }
}
