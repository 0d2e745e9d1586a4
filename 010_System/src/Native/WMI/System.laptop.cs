/*
 * Exposes one processor instance from WMI as typed, read-only properties over a wrapped management
 * object. The constructor passes the disposable-wrapped object to the CIM_Processor base. Every
 * getter then hands the inherited ManagementObject and a WMI property name to
 * ManagementBaseObjectExtends.GetValue<T>, with T set to the property's declared type. No value is
 * stored in this class, so each property read goes back to the wrapped object. Members marked
 * override fill in the base processor contract, and the others add processor-specific values.
 */
namespace System.Native.WMI
{
    /// <summary>
    /// The provider name and GUID are attached to the class as metadata; no code in this class
    /// reads them itself.
    /// </summary>
    [ProviderAttribute("CIMWin32")]
    [global::System.Runtime.InteropServices.GuidAttribute("8502C4BB-5FBB-11D2-AAC1-006008C78BC7")]
    [AMENDMENT]
    [DynamicAttribute]
    internal class Win32_Processor : CIM_Processor
    {
        /// <summary>
        /// Every getter in this class follows one pattern: the string names the WMI property, and
        /// the generic argument matches the declared return type, because the result of
        /// GetValue&lt;T&gt; is returned as is with no cast in between.
        /// </summary>
        public override ushort AddressWidth
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "AddressWidth"); }
		}
        
        public ushort Architecture
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "Architecture"); }
		}
        
        public string AssetTag
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "AssetTag"); }
		}
        
        /// <summary>
        /// The generic argument is an enum type, not a number, so any mapping from the raw WMI
        /// value to Win32_DeviceAvailability happens inside GetValue&lt;T&gt;; this getter adds
        /// none.
        /// </summary>
        public override Win32_DeviceAvailability Availability
		{
			get { return ManagementBaseObjectExtends.GetValue<Win32_DeviceAvailability>(ManagementObject, "Availability"); }
		}
        
        public override string Caption
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Caption"); }
		}
        
        public uint Characteristics
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "Characteristics"); }
		}
        
        /// <summary>
        /// As with Availability, converting to the enum Win32_ConfigurationManagerErrorCode is left
        /// to GetValue&lt;T&gt;.
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode
		{
			get { return ManagementBaseObjectExtends.GetValue<Win32_ConfigurationManagerErrorCode>(ManagementObject, "ConfigManagerErrorCode"); }
		}
        
        public override bool ConfigManagerUserConfig
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "ConfigManagerUserConfig"); }
		}
        
        public ushort CpuStatus
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "CpuStatus"); }
		}
        
        public override string CreationClassName
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "CreationClassName"); }
		}
        
        public override uint CurrentClockSpeed
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "CurrentClockSpeed"); }
		}
        
        public ushort CurrentVoltage
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "CurrentVoltage"); }
		}
        
        public override ushort DataWidth
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "DataWidth"); }
		}
        
        public override string Description
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Description"); }
		}
        
        public override string DeviceID
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "DeviceId"); }
		}
        
        public override bool ErrorCleared
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "ErrorCleared"); }
		}
        
        public override string ErrorDescription
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "ErrorDescription"); }
		}
        
        public uint ExtClock
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "ExtClock"); }
		}
        
        public override ushort Family
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "Family"); }
		}
        
        /// <summary>
        /// Requests a System.DateTime directly, so any conversion from the form WMI stores the date
        /// in happens in GetValue&lt;T&gt;, not in this getter.
        /// </summary>
        public override System.DateTime InstallDate
		{
			get { return ManagementBaseObjectExtends.GetValue<System.DateTime>(ManagementObject, "InstallDate"); }
		}
        
        public uint L2CacheSize
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "L2CacheSize"); }
		}
        
        public uint L2CacheSpeed
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "L2CacheSpeed"); }
		}
        
        public uint L3CacheSize
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "L3CacheSize"); }
		}
        
        public uint L3CacheSpeed
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "L3CacheSpeed"); }
		}
        
        public override uint LastErrorCode
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "LastErrorCode"); }
		}
        
        public ushort Level
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "Level"); }
		}
        
        /// <summary>
        /// The getter reads the wrapped object on every access, so the value is whatever that
        /// object currently holds; this class takes no measurement of its own.
        /// </summary>
        public override ushort LoadPercentage
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "LoadPercentage"); }
		}
        
        public string Manufacturer
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Manufacturer"); }
		}
        
        public override uint MaxClockSpeed
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "MaxClockSpeed"); }
		}
        
        public override string Name
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Name"); }
		}
        
        /// <summary>
        /// NumberOfCores, NumberOfEnabledCore and NumberOfLogicalProcessors are three separate
        /// reads, and nothing in this class checks that they are consistent with one another.
        /// </summary>
        public uint NumberOfCores
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "NumberOfCores"); }
		}
        
        public uint NumberOfEnabledCore
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "NumberOfEnabledCore"); }
		}
        
        public uint NumberOfLogicalProcessors
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "NumberOfLogicalProcessors"); }
		}
        
        public override string OtherFamilyDescription
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "OtherFamilyDescription"); }
		}
        
        public string PartNumber
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "PartNumber"); }
		}
        
        public override string PNPDeviceID
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "PnpDeviceId"); }
		}
        
        /// <summary>
        /// Requests a whole array of Win32_PowerCaps in one call, so a single read returns every
        /// listed capability. Each access calls GetValue&lt;T&gt; again rather than reusing an
        /// earlier array.
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities
		{
			get { return ManagementBaseObjectExtends.GetValue<Win32_PowerCaps[]>(ManagementObject, "PowerManagementCapabilities"); }
		}
        
        public override bool PowerManagementSupported
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "PowerManagementSupported"); }
		}
        
        public string ProcessorId
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "ProcessorId"); }
		}
        
        public ushort ProcessorType
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "ProcessorType"); }
		}
        
        public ushort Revision
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "Revision"); }
		}
        
        public override string Role
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Role"); }
		}
        
        /// <summary>
        /// This flag and the two virtualization flags further down are declared here without
        /// override, so they are reachable through a Win32_Processor reference, not through the
        /// base type.
        /// </summary>
        public bool SecondLevelAddressTranslationExtensions
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "SecondLevelAddressTranslationExtensions"); }
		}
        
        public string SerialNumber
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SerialNumber"); }
		}
        
        public string SocketDesignation
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SocketDesignation"); }
		}
        
        public override string Status
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Status"); }
		}
        
        public override ushort StatusInfo
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "StatusInfo"); }
		}
        
        public override string Stepping
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Stepping"); }
		}
        
        public override string SystemCreationClassName
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SystemCreationClassName"); }
		}
        
        public override string SystemName
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SystemName"); }
		}
        
        /// <summary>
        /// ThreadCount is another plain uint read, and nothing here relates it to the core or
        /// logical-processor counts.
        /// </summary>
        public uint ThreadCount
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "ThreadCount"); }
		}
        
        public override string UniqueId
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "UniqueId"); }
		}
        
        public override ushort UpgradeMethod
		{
			get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "UpgradeMethod"); }
		}
        
        public string Version
		{
			get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Version"); }
		}
        
        public bool VirtualizationFirmwareEnabled
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "VirtualizationFirmwareEnabled"); }
		}
        
        public bool VMMonitorModeExtensions
		{
			get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "VMMonitorModeExtensions"); }
		}
        
        public uint VoltageCaps
		{
			get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "VoltageCaps"); }
		}
        
        
        
        /// <summary>
        /// Does no work of its own. The wrapped object goes straight to the CIM_Processor
        /// constructor, and the getters above read it later through the inherited ManagementObject
        /// member.
        /// </summary>
        public Win32_Processor(DisposableValue<global::System.Management.ManagementBaseObject> managementObject)
            :
                base(managementObject)
        {
        }
    }
}
