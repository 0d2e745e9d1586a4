/*
 * Presents one WMI 1394 controller instance as typed, read-only properties. Each getter calls
 * GetValue<T> with a property name on the inherited ManagementObject every time it is read.
 * Nothing is cached, so two reads of the same property can give different results if the
 * underlying object changes. Overrides satisfy the abstract contract of the controller base class,
 * and a few extra properties are added only here. The requested type argument decides how each raw
 * WMI value is converted, including enums and arrays such as Win32_PowerCaps[].
 */
namespace System.Native.WMI
{
    [ProviderAttribute("CIMWin32")]
    [DynamicAttribute]
    [AMENDMENT]
    [System.Runtime.InteropServices.Guid("2A7DC003-BAEF-11d2-85E5-0000F8102E5F")]
    internal class Win32_1394Controller : CIM_Controller
    {
        /// <summary>
        /// The enum type argument tells GetValue&lt;T&gt; how to convert the raw numeric value;
        /// nothing here checks that the number is a defined member.
        /// </summary>
        public override Win32_DeviceAvailability Availability => ManagementObject.GetValue<Win32_DeviceAvailability>("Availability");
        public override string Caption => ManagementObject.GetValue<string>("Caption");
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode => ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode");
        public override bool ConfigManagerUserConfig => ManagementObject.GetValue<bool>("ConfigManagerUserConfig");
        public override string CreationClassName => ManagementObject.GetValue<string>("CreationClassName");
        public override string Description => ManagementObject.GetValue<string>("Description");
        public override string DeviceID => ManagementObject.GetValue<string>("DeviceId");
        public override bool ErrorCleared => ManagementObject.GetValue<bool>("ErrorCleared");
        public override string ErrorDescription => ManagementObject.GetValue<string>("ErrorDescription");
        public override DateTime InstallDate => ManagementObject.GetValue<DateTime>("InstallDate");
        public override uint LastErrorCode => ManagementObject.GetValue<uint>("LastErrorCode");
        /// <summary>
        /// This is not an override, unlike most members here, so a call through a CIM_Controller
        /// reference never reaches this getter.
        /// </summary>
        public string Manufacturer => ManagementObject.GetValue<string>("Manufacturer");
        public uint MaxNumberControlled => ManagementObject.GetValue<uint>("MaxNumberControlled");
        public override string Name => ManagementObject.GetValue<string>("Name");
        public override string PNPDeviceID => ManagementObject.GetValue<string>("PnpDeviceId");
        public override Win32_PowerCaps[] PowerManagementCapabilities => ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities");
        public override bool PowerManagementSupported => ManagementObject.GetValue<bool>("PowerManagementSupported");
        public ushort ProtocolSupported => ManagementObject.GetValue<ushort>("ProtocolSupported");
        public override string Status => ManagementObject.GetValue<string>("Status");
        public override ushort StatusInfo => ManagementObject.GetValue<ushort>("StatusInfo");
        public override string SystemCreationClassName => ManagementObject.GetValue<string>("SystemCreationClassName");
        public override string SystemName => ManagementObject.GetValue<string>("SystemName");
        public DateTime TimeOfLastReset => ManagementObject.GetValue<DateTime>("TimeOfLastReset");

        /// <summary>
        /// Nothing is read at construction; every value is fetched later by the getters.
        /// </summary>
        public Win32_1394Controller(DisposableValue<System.Management.ManagementBaseObject> managementObject)
            : base(managementObject)
        {

        }
    }
}
