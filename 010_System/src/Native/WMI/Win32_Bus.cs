using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
    /// <summary>
    /// /// RefGuid: UUID_WIN32_BUS
    /// RefCategory: LOG_HARDWARE
    /// Resource: WMI
    /// </summary>
    [Dynamic, Provider("CIMWin32"), AMENDMENT]
    [Guid("8502C50E-5FBB-11d2-AAC1-006008C78BC7")]
    internal class Win32_Bus
    : CIM_LogicalDevice
    {
        /// <summary>
        /// <b>Availability</b><br/>Indicates the availability and status of the device.
        /// </summary>
        public override Win32_DeviceAvailability Availability { get { return ManagementObject.GetValue<Win32_DeviceAvailability>("Availability"); } }

        /// <summary>
        /// <b>BusNum</b><br/>Physical bus number of the computer bus.
        /// </summary>
        public UInt32 BusNum { get { return ManagementObject.GetValue<UInt32>("BusNum"); } }

        /// <summary>
        /// <b>BusType</b><br/>Computer bus type.
        /// </summary>
        public UInt32 BusType { get { return ManagementObject.GetValue<UInt32>("BusType"); } }

        /// <summary>
        /// <b>Caption</b><br/>Short description of the object - a one-line string.
        /// </summary>
        public override String Caption { get { return ManagementObject.GetValue<String>("Caption"); } }

        /// <summary>
        /// <b>ConfigManagerErrorCode</b><br/>Configuration manager error code.
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode { get { return ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode"); } }

        /// <summary>
        /// <b>ConfigManagerUserConfig</b><br/>If TRUE, the device is using a user-defined configuration.
        /// </summary>
        public override Boolean ConfigManagerUserConfig { get { return ManagementObject.GetValue<Boolean>("ConfigManagerUserConfig"); } }

        /// <summary>
        /// <b>CreationClassName</b><br/>Type of object.
        /// </summary>
        public override String CreationClassName { get { return ManagementObject.GetValue<String>("CreationClassName"); } }

        /// <summary>
        /// <b>Description</b><br/>Description of the object.
        /// </summary>
        public override String Description { get { return ManagementObject.GetValue<String>("Description"); } }

        /// <summary>
        /// <b>DeviceId</b><br/>An address or other identifying information to uniquely name the logical device.
        /// </summary>
        public override String DeviceID { get { return ManagementObject.GetValue<String>("DeviceId"); } }

        /// <summary>
        /// <b>ErrorCleared</b><br/>If TRUE, the error reported in LastErrorCode is now cleared.
        /// </summary>
        public override Boolean ErrorCleared { get { return ManagementObject.GetValue<Boolean>("ErrorCleared"); } }

        /// <summary>
        /// <b>ErrorDescription</b><br/>More information about the error recorded in <b>LastErrorCode</b> and information about any corrective actions that may be taken, and so on.
        /// </summary>
        public override String ErrorDescription { get { return ManagementObject.GetValue<String>("ErrorDescription"); } }

        /// <summary>
        /// <b>InstallDate</b><br/>Run-time property that is inherited from CIM_ManagedSystemElement.
        /// </summary>
        public override DateTime InstallDate { get { return ManagementObject.GetValue<DateTime>("InstallDate"); } }

        /// <summary>
        /// <b>LastErrorCode</b><br/>Last-error code reported by the logical device.
        /// </summary>
        public override UInt32 LastErrorCode { get { return ManagementObject.GetValue<UInt32>("LastErrorCode"); } }

        /// <summary>
        /// <b>Name</b><br/>Label by which the object is known. When subclassed, the property can be overridden to be a key property.
        /// </summary>
        public override String Name { get { return ManagementObject.GetValue<String>("Name"); } }

        /// <summary>
        /// <b>PnpDeviceId</b><br/>Specifies a unique identifier of the bus device with respect to other devices installed on a computer.
        /// </summary>
        public override String PNPDeviceID { get { return ManagementObject.GetValue<String>("PnpDeviceId"); } }

        /// <summary>
        /// <b>PowerManagementCapabilities</b><br/>(Obsolete) Enumerated indicating the power management features currently enabled on the logical device. Valid values are:0 - Unknown1 - Other2 - Power Saving Modes Entered Automatically3 - Power State Settable4 - Power Cycling5 - Timed Power On
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities { get { return ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities"); } }

        /// <summary>
        /// <b>PowerManagementSupported</b><br/>(Obsolete) This property duplicates a property that is inherited from CIM_LogicalDevice. This duplicate property does not conform to the CIM Schema.For information about the supported properties, refer to CIM_LogicalDevice.
        /// </summary>
        public override Boolean PowerManagementSupported { get { return ManagementObject.GetValue<Boolean>("PowerManagementSupported"); } }

        /// <summary>
        /// <b>Status</b><br/>Current status of the object. Various operational and non-operational statuses can be defined. Operational statuses are "OK," "Degraded," and "Pred Fail". "Pred Fail" indicates that an element may be functioning properly but is predicting a failure in the near future. Common non-operational statuses are "Error," "Starting," "Stopping," and "Service". Device non-operational statuses are "Stopped" and "Nonrecoverable Error".
        /// </summary>
        public override String Status { get { return ManagementObject.GetValue<String>("Status"); } }

        /// <summary>
        /// <b>StatusInfo</b><br/>State of the logical device. Valid values are:1 - Other2 - Unknown3 - Enabled4 - Disabled5 - Not Applicable
        /// </summary>
        public override UInt16 StatusInfo { get { return ManagementObject.GetValue<UInt16>("StatusInfo"); } }

        /// <summary>
        /// <b>SystemCreationClassName</b><br/>Class name of the system.
        /// </summary>
        public override String SystemCreationClassName { get { return ManagementObject.GetValue<String>("SystemCreationClassName"); } }

        /// <summary>
        /// <b>SystemName</b><br/>System name of the computer.
        /// </summary>
        public override String SystemName { get { return ManagementObject.GetValue<String>("SystemName"); } }

        /// <summary>
        /// The wrapped management object goes to the base constructor unchanged. Each property
        /// reads ManagementObject on every access and nothing is cached here. The string keys
        /// ("DeviceId", "PnpDeviceId") keep their own casing and must stay as they are when the C#
        /// members are renamed.
        /// </summary>
        public Win32_Bus(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
    }
}
