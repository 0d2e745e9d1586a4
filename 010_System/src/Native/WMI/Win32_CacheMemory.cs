using System.Management;

namespace System.Native.WMI
{
    ///<summary>
    /// The Win32_CacheMemory WMI class represents a block of memory that temporarily holds parts of the data contents of main memory, 
    /// typically copied from dynamic RAM (DRAM), that are believed to be currently in use by the computer.Because cache memory is typically 
    /// implemented in static RAM(SRAM), it provides faster access to data, but it also can be more expensive. The Availability property 
    /// specifies whether the cache memory is running at full power, is warming up from a power down, is running in low power mode, is tested, 
    /// is in a standby state, or has encountered one of several error or problem states.
    ///</summary>
    [System.Runtime.InteropServices.Guid("FAF76B97-798C-11D2-AAD1-006008C78BC7")]
    [Provider("CIMWin32")]
    [AMENDMENT]
    [Dynamic]
    class Win32_CacheMemory : CIM_CacheMemory
    {
        /// <summary>
        /// Wraps a WMI management object; the base class receives the disposable wrapper and each
        /// property reads from it on every access, so nothing is cached here.
        /// </summary>
        public Win32_CacheMemory(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }

        /// <summary>
        /// The access attributes of the cache are read straight from the "Access" property of the
        /// underlying instance and converted to the storage access enumeration.
        /// </summary>
        public override CIM_StorageAccess Access => ManagementObject.GetValue<CIM_StorageAccess>("Access");

        /// <summary>
        /// Additional data captured after an error.
        /// </summary>
        public override byte[] AdditionalErrorData => ManagementObject.GetValue<byte[]>("AdditionalErrorData");

        /// <summary>
        /// The degree of associativity implemented in the device.
        /// </summary>
        public override CIM_CacheAssociativity Associativity => ManagementObject.GetValue<CIM_CacheAssociativity>("Associativity");

        /// <summary>
        /// The current status of the device.
        /// </summary>
        public override Win32_DeviceAvailability Availability => ManagementObject.GetValue<Win32_DeviceAvailability>("Availability");

        /// <summary>
        /// Block size in bytes.
        /// </summary>
        public override ulong BlockSize => ManagementObject.GetValue<ulong>("BlockSize");

        /// <summary>
        /// The speed of the cache, in nanoseconds.
        /// </summary>
        public uint CacheSpeed => ManagementObject.GetValue<uint>("CacheSpeed");

        /// <summary>
        /// The type of cache represented by this logical device.
        /// </summary>
        public override CIM_CacheType CacheType => ManagementObject.GetValue<CIM_CacheType>("CacheType");

        /// <summary>
        /// A short textual description (one-line string) of the object.
        /// </summary>
        public override string Caption => ManagementObject.GetValue<string>("Caption");

        /// <summary>
        /// Windows Configuration Manager error code.
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode => ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode");

        /// <summary>
        /// If True, the device is using a user-defined configuration.
        /// </summary>
        public override bool ConfigManagerUserConfig => ManagementObject.GetValue<bool>("ConfigManagerUserConfig");

        /// <summary>
        /// Indicates whether correctable errors are detectable.
        /// </summary>
        public override bool CorrectableError => ManagementObject.GetValue<bool>("CorrectableError");

        /// <summary>
        /// The name of the first concrete class in the class hierarchy.
        /// </summary>
        public override string CreationClassName => ManagementObject.GetValue<string>("CreationClassName");

        /// <summary>
        /// The bytes of cache RAM.
        /// </summary>
        public ushort[] CurrentSRAM => ManagementObject.GetValue<ushort[]>("CurrentSRAM");

        /// <summary>
        /// A textual description of the object.
        /// </summary>
        public override string Description => ManagementObject.GetValue<string>("Description");

        /// <summary>
        /// An identifier indicating cache location information.
        /// </summary>
        public override string DeviceID => ManagementObject.GetValue<string>("DeviceId");

        /// <summary>
        /// Ending address of the error.
        /// </summary>
        public override ulong EndingAddress => ManagementObject.GetValue<ulong>("EndingAddress");

        /// <summary>
        /// The error access attributes.
        /// </summary>
        public override CIM_ErrorAccess ErrorAccess => ManagementObject.GetValue<CIM_ErrorAccess>("ErrorAccess");

        /// <summary>
        /// ErrorAddress
        /// </summary>
        public override ulong ErrorAddress => ManagementObject.GetValue<ulong>("ErrorAddress");

        /// <summary>
        /// ErrorCleared
        /// </summary>
        public override bool ErrorCleared => ManagementObject.GetValue<bool>("ErrorCleared");

        /// <summary>
        /// Algorithm used to attempt to correct a detected error.
        /// </summary>
        public ushort ErrorCorrectType => ManagementObject.GetValue<ushort>("ErrorCorrectType");

        /// <summary>
        /// Error data logged.
        /// </summary>
        public override byte[] ErrorData => ManagementObject.GetValue<byte[]>("ErrorData");

        /// <summary>
        /// The order of the error data.
        /// </summary>
        public override CIM_ErrorDataOrder ErrorDataOrder => ManagementObject.GetValue<CIM_ErrorDataOrder>("ErrorDataOrder");

        /// <summary>
        /// Free-form string supplies a detailed explanation of any detected error condition.
        /// </summary>
        public override string ErrorDescription => ManagementObject.GetValue<string>("ErrorDescription");

        /// <summary>
        /// Error-type identifying the error.
        /// </summary>
        public override CIM_ErrorInfo ErrorInfo => ManagementObject.GetValue<CIM_ErrorInfo>("ErrorInfo");

        /// <summary>
        /// A free-form string describing the error detection and correction methodology employed.
        /// </summary>
        public override string ErrorMethodology => ManagementObject.GetValue<string>("ErrorMethodology");

        /// <summary>
        /// Resolution of the range of the error, specified as a mask that provides the significant bits of the error address.
        /// </summary>
        public override ulong ErrorResolution => ManagementObject.GetValue<ulong>("ErrorResolution");

        /// <summary>
        /// The error time.
        /// </summary>
        public override DateTime ErrorTime => ManagementObject.GetValue<DateTime>("ErrorTime");

        /// <summary>
        /// The span/range of memory accessed in an operation that resulted in an error.
        /// </summary>
        public override uint ErrorTransferSize => ManagementObject.GetValue<uint>("ErrorTransferSize");

        /// <summary>
        /// The timer for flush of the cache, in seconds.
        /// </summary>
        public override uint FlushTimer => ManagementObject.GetValue<uint>("FlushTimer");

        /// <summary>
        /// The date when formatting for this cache was completed.
        /// </summary>
        public override DateTime InstallDate => ManagementObject.GetValue<DateTime>("InstallDate");

        /// <summary>
        /// The size of the cache, in kilobytes (KB).
        /// </summary>
        public uint InstalledSize => ManagementObject.GetValue<uint>("InstalledSize");

        /// <summary>
        /// Error code.
        /// </summary>
        public override uint LastErrorCode => ManagementObject.GetValue<uint>("LastErrorCode");

        /// <summary>
        /// The level of this cache (from 1 to ...).
        /// </summary>
        public override CIM_CacheLevel Level => ManagementObject.GetValue<CIM_CacheLevel>("Level");

        /// <summary>
        /// The number of bytes in a line.
        /// </summary>
        public override uint LineSize => ManagementObject.GetValue<uint>("LineSize");

        /// <summary>
        /// Indication whether the cache is inside or outside the CPU, or is part of a processor.
        /// </summary>
        public ushort Location => ManagementObject.GetValue<ushort>("Location");

        /// <summary>
        /// The maximum size of the cache, in kilobytes (KB).
        /// </summary>
        public uint MaxCacheSize => ManagementObject.GetValue<uint>("MaxCacheSize");

        /// <summary>
        /// The label by which the object is known.
        /// </summary>
        public override string Name => ManagementObject.GetValue<string>("Name");

        /// <summary>
        /// Number of blocks.
        /// </summary>
        public override ulong NumberOfBlocks => ManagementObject.GetValue<ulong>("NumberOfBlocks");

        /// <summary>
        /// A string describing the current error information.  For example, a specific error boundary.
        /// </summary>
        public override string OtherErrorDescription => ManagementObject.GetValue<string>("OtherErrorDescription");

        /// <summary>
        /// The Win32 PlugPlay (PnP) Device ID.
        /// </summary>
        public override string PNPDeviceID => ManagementObject.GetValue<string>("PnpDeviceId");

        /// <summary>
        /// If an enumerated value that describes the power management capabilities of the device.
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities => ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities");

        /// <summary>
        /// If True, the device can be power-managed (can be put into suspend mode, and so on).
        /// </summary>
        public override bool PowerManagementSupported => ManagementObject.GetValue<bool>("PowerManagementSupported");

        /// <summary>
        /// The type of cache.
        /// </summary>
        public override string Purpose => ManagementObject.GetValue<string>("Purpose");

        /// <summary>
        /// The read policy supported by the device.
        /// </summary>
        public override CIM_CacheReadPolicy ReadPolicy => ManagementObject.GetValue<CIM_CacheReadPolicy>("ReadPolicy");

        /// <summary>
        /// The replacement policy supported by the device.
        /// </summary>
        public override CIM_CacheReplacementPolicy ReplacementPolicy => ManagementObject.GetValue<CIM_CacheReplacementPolicy>("ReplacementPolicy");

        /// <summary>
        /// Starting address of the error.
        /// </summary>
        public override ulong StartingAddress => ManagementObject.GetValue<ulong>("StartingAddress");

        /// <summary>
        /// String describing the current status of the object.  
        /// </summary>
        public override string Status => ManagementObject.GetValue<string>("Status");

        /// <summary>
        /// Supplements the information provided in the Availability property by providing additional status information for those situations 
        /// where Availability alone is insufficient.
        /// </summary>
        public override ushort StatusInfo => ManagementObject.GetValue<ushort>("StatusInfo");

        /// <summary>
        /// The static random access memory (SRAM) supported by the logical device.
        /// </summary>
        public ushort[] SupportedSRAM => ManagementObject.GetValue<ushort[]>("SupportedSRAM");

        /// <summary>
        /// The scoping System's CreationClassName.
        /// </summary>
        public override string SystemCreationClassName => ManagementObject.GetValue<string>("SystemCreationClassName");

        /// <summary>
        /// The ending/beginning address reported for the failure is a physical address iff TRUE.
        /// </summary>
        public override bool SystemLevelAddress => ManagementObject.GetValue<bool>("SystemLevelAddress");

        /// <summary>
        /// The scoping System's Name.
        /// </summary>
        public override string SystemName => ManagementObject.GetValue<string>("SystemName");

        /// <summary>
        /// The write policy supported by the device.
        /// </summary>
        public override CIM_CacheWritePolicy WritePolicy => ManagementObject.GetValue<CIM_CacheWritePolicy>("WritePolicy");
    }

    /// <summary>
    /// The constructor argument is accepted but not stored, so applying this attribute records
    /// nothing that can be read back from the instance.
    /// </summary>
    public class DeleteByAttribute : Attribute
    {
        public DeleteByAttribute(string value)
        {
        }
    }
}
