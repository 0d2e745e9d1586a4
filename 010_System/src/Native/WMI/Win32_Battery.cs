using System;
using System.Linq;
using System.Management;

namespace System.Native.WMI
{
    /// <summary>
    /// Data about the battery source of available electrical power.
    /// </summary>
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("8502C4B9-5FBB-11D2-AAC1-006008C78BC7"),
    DynamicAttribute, ProviderAttribute("CIMWin32")]
    // [requires: Windows XP or later]
    class Win32_Battery : CIM_Battery
    {
        /// <summary>
        /// Availability and status of the device.
        /// Values are: other(1), unknown(2), running/full power(3), warning(4), in test(5), not applicable(6), power off(7), off-line(8), off duty(9), degraded(10), not installed(11), install error(12), power save - unknown(13), power save - low power mode(14), power save - standby(15), power cycle(16), power save - warning(17).
        /// </summary>
        public override Win32_DeviceAvailability Availability { get { return ManagementObject.GetValue<Win32_DeviceAvailability>("Availability"); } }
        /// <summary>
        /// Elapsed charging time, in seconds, of the battery.
        /// </summary>
        public uint BatteryRechargeTime { get { return ManagementObject.GetValue<uint>("BatteryRechargeTime"); } }
        /// <summary>
        /// Current status of the battery. 
        /// Values are: discharging(1), fully charged(2), low(3), critical(4), charging(5), charging high(6), charging low(7), charging critical(8), undefined(9), partially charged(10).
        /// </summary>
        public override CIM_BatteryStatus BatteryStatus { get { return ManagementObject.GetValue<CIM_BatteryStatus>("BatteryStatus"); } }
        /// <summary>
        /// Short description (one-line string) of the object.
        /// </summary>
        public override string Caption { get { return ManagementObject.GetValue<string>("Caption"); } }
        /// <summary>
        /// Chemistry used in the battery. 
        /// Values are: other(1), unknown(2), lead acid(3), nickel cadmium(4), nickel metal hydride(5), lithium-ion(6), zinc-air(7), Li-poly(8).
        /// </summary>
        public override CIM_BatteryChemestry Chemistry { get { return ManagementObject.GetValue<CIM_BatteryChemestry>("Chemistry"); } }
        /// <summary>
        /// Current status of the device. 
        /// Values are: This device is working properly(0), This device is not configured correctly(1), Windows cannot load the driver for this device(2), Driver for this device might be corrupted, or the system may be low on memory or other resources(3), This device is not working properly. One of its drivers or the registry might be corrupted(4), The driver for this device needs a resource that Windows cannot manage(5), The boot configuration for this device conflicts with other devices(6), Cannot filter(7), The driver loader for the device is missing(8), This device is not working properly because the controlling firmware is reporting the resource for the device incorrectly(9), This device cannot start(10), This device failed(11), This device cannot find enough free resources that it can use(12), Windows cannot verify this device's resources(13), This device cannot work properly until you restart your computer(14), This device is not working properly because there is probably a re-enumeration problem(15), Windows cannot identify all the resources this device uses(16), This device is asking for an unknown resource type(17), Reinstall the drivers for this device(18), Failure using the VxD loader(19), Your registry might be corrupted(20), System failure, try changing the driver for this device. If that does not work, see your hardware documentation. Windows is removing this device(21), A device or device driver error occurred on this device(22), Driver entry point called more than once(23), The device cannot start due to a partial or incorrect PNP report of device resources(24), Device permanently failed phantom(25), Device permanently failed unknown(26), Device is waiting for resources to be freed; not an actual failure(27), Device has been requested to disable by a function driver(28), Firmware has not allocated resources(29), Device driver requires resources that firmware has not specified(30), This device is disabled(31), This device could not be used because not all drivers could be loaded(32).
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode { get { return ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode"); } }
        /// <summary>
        /// Boolean value indicating whether the device is using a user-defined configuration on a Windows operating system: True if a device is using a user-defined configuration, and false if it is not.
        /// </summary>
        public override bool ConfigManagerUserConfig { get { return ManagementObject.GetValue<bool>("ConfigManagerUserConfig"); } }
        /// <summary>
        /// Name of the first concrete class that appears in the inheritance chain used in the creation of an instance. When used with other key properties of the class, this property allows all instances of this class and its subclasses to be uniquely identified.
        /// </summary>
        public override string CreationClassName { get { return ManagementObject.GetValue<string>("CreationClassName"); } }
        /// <summary>
        /// Short description of the object--a one-line string.
        /// </summary>
        public override string Description { get { return ManagementObject.GetValue<string>("Description"); } }
        /// <summary>
        /// Design capacity of the battery in mWHrs.
        /// </summary>
        public override uint DesignCapacity { get { return ManagementObject.GetValue<uint>("DesignCapacity"); } }
        /// <summary>
        /// Design voltage of the battery in mV.
        /// </summary>
        public override ulong DesignVoltage { get { return ManagementObject.GetValue<ulong>("DesignVoltage"); } }
        /// <summary>
        /// Unique identifier of the device with other devices on the system.
        /// </summary>
        public override string DeviceID { get { return ManagementObject.GetValue<string>("DeviceId"); } }
        /// <summary>
        /// Corrupted Configuration Manager error value that is cleared.
        /// Values are False/True.
        /// </summary>
        public override bool ErrorCleared { get { return ManagementObject.GetValue<bool>("ErrorCleared"); } }
        /// <summary>
        /// More information about the error recorded in LastErrorCode, and information about corrective actions that can be taken.
        /// </summary>
        public override string ErrorDescription { get { return ManagementObject.GetValue<string>("ErrorDescription"); } }
        /// <summary>
        /// Estimated percentage of full charge remaining
        /// </summary>
        public override ushort EstimatedChargeRemaining { get { return ManagementObject.GetValue<ushort>("EstimatedChargeRemaining"); } }
        /// <summary>
        /// Estimated time, in minutes, until the battery is empty based on the CurrentCapacity, DischargeRate, and the assumption that the system is completely idle (quiescent). 
        /// If this property is unknown or the battery is currently charging, 71582788 (the maximum value of unit32 divided by 60) is the value returned.
        /// </summary>
        public override uint EstimatedRunTime { get { return ManagementObject.GetValue<uint>("EstimatedRunTime"); } }
        /// <summary>
        /// Expected hours of correct operation of the battery
        /// </summary>
        public uint ExpectedBatteryLife { get { return ManagementObject.GetValue<uint>("ExpectedBatteryLife"); } }
        /// <summary>
        /// Expected hours of correct operation of battery subject to operating as a PC Battery.
        /// </summary>
        public override uint ExpectedLife { get { return ManagementObject.GetValue<uint>("ExpectedLife"); } }
        /// <summary>
        /// Last observed maximum battery capacity in mWHrs.  This value varies because the battery driver can only estimate it.
        /// </summary>
        public override uint FullChargeCapacity { get { return ManagementObject.GetValue<uint>("FullChargeCapacity"); } }
        /// <summary>
        /// Date and time the object was installed. This property does not need a value to indicate that the object is installed.
        /// </summary>
        public override DateTime InstallDate { get { return ManagementObject.GetValue<DateTime>("InstallDate"); } }
        /// <summary>
        /// Last Configuration Manager error code reported by a device or a driver using the device.
        /// </summary>
        public override uint LastErrorCode { get { return ManagementObject.GetValue<uint>("LastErrorCode"); } }
        /// <summary>
        /// Estimated time, in seconds, required to recharge the battery to 100%. 
        /// 59000000 (the maximum value of uint32 divided by 60) is the value returned.
        /// </summary>
        public override uint MaxRechargeTime { get { return ManagementObject.GetValue<uint>("MaxRechargeTime"); } }
        /// <summary>
        /// The value of any inherited Name property should be a suitable key, but the Name property is not write-once and might be writable in a derived class or through a method. 
        /// Under those circumstances this value might not be what is actually returned by the inherited Name property.
        /// </summary>
        public override string Name { get { return ManagementObject.GetValue<string>("Name"); } }
        /// <summary>
        /// Windows Plug and Play device identifier of the logical device.
        /// Examples: *PNP030B and ROOT\\PCI\\0000\\*PNP0501.
        /// </summary>
        public override string PNPDeviceID { get { return ManagementObject.GetValue<string>("PnpDeviceId"); } }
        /// <summary>
        /// Capabilities of the device. 
        /// The meaning of the enumerated values that can be written to this property is described below. 
        /// Each value is defined from the perspective of an attached management application. 
        /// Array entries might contain indicated additional information. For example, the System Hibernate entry might contain guidance such as "critical suspend not supported". 
        /// The Wake Timers entry might contain "disabled," "wake of S1-S3 state supported only," or "resume from suspend or hibernate not supported".
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities { get { return ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities"); } }
        /// <summary>
        /// If True, the device can be power-managed (can be put into suspend mode, and so on).
        /// For management of software applications, it is a best practice to assume that the power management features of a device are active, rather than using this property. 
        /// When this property is True, this does not guarantee that the device can be managed. 
        /// When it is False, it is certain that the power management features are not supported. 
        /// When True, the device might restrict the functionality of attached management or operating system software. 
        /// When False, an attached software can use the power management features of the device.
        /// </summary>
        public override bool PowerManagementSupported { get { return ManagementObject.GetValue<bool>("PowerManagementSupported"); } }
        /// <summary>
        /// Version of the SmartBattery specification that the battery is implementing.
        /// </summary>
        public override string SmartBatteryVersion { get { return ManagementObject.GetValue<string>("SmartBatteryVersion"); } }
        /// <summary>
        /// Current status of an object. 
        /// Various operational and non-operational statuses can be defined. 
        /// Operational statuses are "OK", "Degraded", and "Pred Fail". 
        /// "Pred Fail" indicates that an element may be functioning properly but predicting a failure in the near future. 
        /// Non-operational statuses can also be specified. 
        /// These are "Error", "Starting", "Stopping", and "Service". 
        /// The "Service" value could apply during mirror-resilvering of a disk, reload of a user permissions list, or other administrative work. 
        /// Not all such work is online, yet the managed element is neither "OK" nor in one of the other states.
        /// </summary>
        public override string Status { get { return ManagementObject.GetValue<string>("Status"); } }
        /// <summary>
        /// Specific power-related capabilities of a logical device.
        /// Values are: Unknown(0), Enabled(1), Disabled(2), Not Applicable(3), Enabled but Off(4), Enabled but Suspended(5).
        /// Note: 1 indicates the logical device is in a power save state but is still functioning, and may exhibit degraded performance. If this value is 4, the function of the logical device is in a power save state but may still be functioning. Examples are the dimming of display and spinning down of a disk pack. If 5, the logical device is in a power save state but is still functioning. Examples are the disk spinning but access time increasing and recovery of memory from slower DRAM.
        /// </summary>
        public override ushort StatusInfo { get { return ManagementObject.GetValue<ushort>("StatusInfo"); } }
        /// <summary>
        /// Value of the scoping computer's CreationClassName property.
        /// Examples: Win32_ComputerSystem and CIM_UnitaryComputerSystem.
        /// </summary>
        public override string SystemCreationClassName { get { return ManagementObject.GetValue<string>("SystemCreationClassName"); } }
        /// <summary>
        /// Value of the scoping system's Name property
        /// </summary>
        public override string SystemName { get { return ManagementObject.GetValue<string>("SystemName"); } }
        /// <summary>
        /// Total discharge time, in seconds, of the battery when operating on its own power. 
        /// 4294967295 (the maximum value of uint32) is the value returned when the amount of the time running on battery power is unknown.
        /// </summary>
        public override uint TimeOnBattery { get { return ManagementObject.GetValue<uint>("TimeOnBattery"); } }
        /// <summary>
        /// Time remaining, in seconds, until the battery is fully charged. 
        /// -1 is the value returned when the time remaining is unknown or when the battery is currently being discharged.
        /// </summary>
        public override uint TimeToFullCharge { get { return ManagementObject.GetValue<uint>("TimeToFullCharge"); } }
        /// <summary>
        /// The wrapped object is passed to the base class; each property reads its field again on
        /// each access. Note that DeviceID and PNPDeviceID read the keys "DeviceId" and
        /// "PnpDeviceId", with case that differs from the property names.
        /// </summary>
        public Win32_Battery(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
