using System;
using System.Linq;
using System.Management;

namespace System.Native.WMI
{
    /// <summary>
    /// Computer system running under the control of a Windows operating system. 
    /// </summary>
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("8502C4B0-5FBB-11D2-AAC1-006008C78BC7"),
    ProviderAttribute("CIMWin32"),
    SupportsUpdate]
    // [requires: Windows XP or later]
    class Win32_ComputerSystem : CIM_UnitaryComputerSystem
    {
        /// <summary>
        /// Current administrator password status. 
        /// Values are: Disabled (3), Enabled (1), NotImplemented (2), Unknown (0).
        /// </summary>
        public Win32_PasswordStatus AdminPasswordStatus { get { return ManagementObject.GetValue<Win32_PasswordStatus>("AdminPasswordStatus"); } }
        /// <summary>
        /// If True, the Automatic Managed Pagefile feature is enabled. 
        /// The system automatically sets the size of the pagefile and identifies the drives on which to place the pagefiles.
        /// </summary>
        /// <remarks>
        /// [requires: Windows Vista]
        /// </remarks>
        public bool AutomaticManagedPagefile { get { return ManagementObject.GetValue<bool>("AutomaticManagedPagefile"); } }
        /// <summary>
        /// If True, boot option is set automatically
        /// </summary>
        public bool AutomaticResetBootOption { get { return ManagementObject.GetValue<bool>("AutomaticResetBootOption"); } }
        /// <summary>
        /// If True, automatic system reset is enabled.
        /// </summary>
        public bool AutomaticResetCapability { get { return ManagementObject.GetValue<bool>("AutomaticResetCapability"); } }
        /// <summary>
        /// Action when pre-OS boot time limit roll-over occurs. 
        /// A value of 5 indicates that the system is Powered Off; 2 indicates that the system is reset; 1 indicates that other boot options specified for the system are used.
        /// </summary>
        public Win32_BootOption BootOptionOnLimit { get { return ManagementObject.GetValue<Win32_BootOption>("BootOptionOnLimit"); } }
        /// <summary>
        /// Action when watchdog timer expires. A value of 5 indicates that the system is Powered Off; 2 indicates that the system is reset; 1 indicates that other boot options specified for the system are used.
        /// </summary>
        public Win32_BootOption BootOptionOnWatchDog { get { return ManagementObject.GetValue<Win32_BootOption>("BootOptionOnWatchDog"); } }
        /// <summary>
        /// If True, boot ROM is supported.
        /// </summary>
        public bool BootROMSupported { get { return ManagementObject.GetValue<bool>("BootROMSupported"); } }
        /// <summary>
        /// Boot up status codes. 
        /// Values are: System Load, No Failure(1), System Load, No Failure, Error After Initial POST(2), System Load, No Failure, Event Has Occurred(3), System Load, No Failure, Boot with Defaults(4), System Load, No Failure, Boot with Default Settings(5), System Load, No Failure, Boot with Stored Loads(6), System Load, Critical Failure, Resume Unable to Restore State(7), System Load, Critical Failure, Boot Record Not Found(8), System Load, Critical Failure, Boot Sector Not Found(9), System Load, Critical Failure, System Configuration Not Found(10), System Load, Critical Failure, Unrecoverable Disk Failure(11), System Load, Critical Failure, Password Lockout(12), System Load, Critical Failure, Keyboard Controller Failure(13), System Load, Critical Failure, Other Non-Recoverable Failure(14), System Load, Non-Critical Failure, Keyboard Controller Failure(15), System Load, Non-Critical Failure, System Not Found(16), System Load, Non-Critical Failure, System Time and Date Not Set(17), System Load, Non-Critical Failure, Primary Boot Failed, Secondary Boot OK(18), System Load, Non-Critical Failure, Primary CPU Failed Secondary CPU OK(19), System Load, Non-Critical Failure, Cooling Unit Not Detected(20), System Load, Non-Critical Failure, Other Non-Critical Failure(21), System Load, Non-Critical Failure, External Environment Problem(22), System Load, Non-Critical Failure, System Running on Backup Cooling(23), System Load, Non-Critical Failure, Other Non-Critical Failure(24).
        /// </summary>
        public ushort[] BootStatus { get { return ManagementObject.GetValue<ushort[]>("BootStatus"); } }
        /// <summary>
        /// Boot up state of the system.
        /// </summary>
        public string BootupState { get { return ManagementObject.GetValue<string>("BootupState"); } }
        /// <summary>
        /// Caption of type string
        /// </summary>
        public override string Caption { get { return ManagementObject.GetValue<string>("Caption"); } }
        /// <summary>
        /// Boot up state of the chassis. 
        /// Values are: Safe (3), Unknown (2), Warning (4), Critical (5), NonRecoverable (6).
        /// </summary>
        public Win32_BootState ChassisBootupState { get { return ManagementObject.GetValue<Win32_BootState>("ChassisBootupState"); } }
        /// <summary>
        /// Chassis serial number.
        /// </summary>
        public string ChassisSKUNumber { get { return ManagementObject.GetValue<string>("ChassisSKUNumber"); } }

        /// <summary>
        /// CreationClassName of type string
        /// </summary>
        public override string CreationClassName { get { return ManagementObject.GetValue<string>("CreationClassName"); } }
        /// <summary>
        /// Number of minutes the current time zone deviates from GMT. For example, in Arizona the current time zone is 420.
        /// </summary>
        public short CurrentTimeZone { get { return ManagementObject.GetValue<short>("CurrentTimeZone"); } }
        /// <summary>
        /// If True, the system is in Daylight Savings Time (DST).
        /// </summary>
        public bool DaylightInEffect { get { return ManagementObject.GetValue<bool>("DaylightInEffect"); } }
        /// <summary>
        /// Description of type string
        /// </summary>
        public override string Description { get { return ManagementObject.GetValue<string>("Description"); } }
        /// <summary>
        /// Name of the computer according to the domain name service as a label for a specific TCP/IP host if any. Although the label might match the computer name in many cases, they are unrelated, and the values of the DNSHostName and Name properties are unrelated.
        /// </summary>
        public string DNSHostName { get { return ManagementObject.GetValue<string>("DNSHostName"); } }
        /// <summary>
        /// Name of the domain to which a computer belongs. If the computer is not a member of a domain, Domain returns the name of the workgroup. If the computer is in a domain, the DomainRole property can distinguish between the Primary Domain Controller (PDC) and Backup Domain Controller (BDC) roles.
        /// </summary>
        public string Domain { get { return ManagementObject.GetValue<string>("Domain"); } }
        /// <summary>
        /// Role of a computer in a domain: Standalone Workstation (0), Member Workstation (1), Standalone Server (2), Member Server (3), Backup Domain Controller (4), Primary Domain Controller (5).
        /// </summary>
        public Win32_SystemRole DomainRole { get { return ManagementObject.GetValue<Win32_SystemRole>("DomainRole"); } }
        /// <summary>
        /// If True, the daylight savings time settings are configured on the system either manually or through the Date/Time control panel options.
        /// </summary>
        public bool EnableDaylightSavingsTime { get { return ManagementObject.GetValue<bool>("EnableDaylightSavingsTime"); } }
        /// <summary>
        /// Front panel reset button status of the system. If no reset button exists, this property is set to Unknown. 
        /// Values are: Disabled(3), Enabled(1), NotImplemented(2), Unknown(0).
        /// </summary>
        public Win32_Status FrontPanelResetStatus { get { return ManagementObject.GetValue<Win32_Status>("FrontPanelResetStatus"); } }
        /// <summary>
        /// If True, a hypervisor is present.
        /// </summary>
        /// <remarks>
        /// [requires: Windows Vista]
        /// </remarks>
        public bool HypervisorPresent { get { return ManagementObject.GetValue<bool>("HypervisorPresent"); } }
        /// <summary>
        /// If True, the infrared (IR) port of the computer system is enabled.
        /// Default = false
        /// </summary>
        public bool InfraredSupported { get { return ManagementObject.GetValue<bool>("InfraredSupported"); } }
        /// <summary>
        /// Array of strings. Each element represents the path name of an executable file loaded into the operating system when it is initially booted.
        /// </summary>
        public override string[] InitialLoadInfo { get { return ManagementObject.GetValue<string[]>("InitialLoadInfo"); } }
        /// <summary>
        /// Install date
        /// </summary>
        public override DateTime InstallDate { get { return ManagementObject.GetValue<DateTime>("InstallDate"); } }
        /// <summary>
        /// Keyboard password status of the system.
        /// </summary>
        public Win32_Status KeyboardPasswordStatus { get { return ManagementObject.GetValue<Win32_Status>("KeyboardPasswordStatus"); } }
        /// <summary>
        /// Last device loaded from the operating system. This can be either the path name of an executable file launched when a reboot occurs or the path name to the device from which a subsequent operating system is launched. 
        /// Example: 1. Boot manager informs OS zxbootimg.dll was used to boot. 2. BIOS might inform windows it booted off of device: mdat0:aw929ndao.
        /// </summary>
        public override string LastLoadInfo { get { return ManagementObject.GetValue<string>("LastLoadInfo"); } }
        /// <summary>
        /// Manufacturer of the computer system. 
        /// Example: IBM.
        /// </summary>
        public string Manufacturer { get { return ManagementObject.GetValue<string>("Manufacturer"); } }
        /// <summary>
        /// Product name that a manufacturer gives to a computer. 
        /// Examples: IBM RS/6000 7013-570, IBM RS/6000 7013-58H, and IBM RS/6000 9076-270.
        /// </summary>
        public string Model { get { return ManagementObject.GetValue<string>("Model"); } }
        /// <summary>
        /// Name of the computer system. 
        /// Microsoft Windows supports a 15 character name for a NetBIOS server elsewhere and an 8 character name otherwise.
        /// </summary>
        public override string Name { get { return ManagementObject.GetValue<string>("Name"); } }
        /// <summary>
        /// If True, the network server mode is enabled for the computer system.
        /// </summary>
        /// <remarks>
        /// [requires: Windows Vista]
        /// </remarks>
        public bool NetworkServerModeEnabled { get { return ManagementObject.GetValue<bool>("NetworkServerModeEnabled"); } }
        /// <summary>
        /// Number of logical processors available on the computer.
        /// </summary>
        public uint NumberOfLogicalProcessors { get { return ManagementObject.GetValue<uint>("NumberOfLogicalProcessors"); } }
        /// <summary>
        /// Number of processors installed or available for use on a system.
        /// </summary>
        public uint NumberOfProcessors { get { return ManagementObject.GetValue<uint>("NumberOfProcessors"); } }
        /// <summary>
        /// OEM logo displayed during POST. For RISC systems (Alpha, MIPS, and PowerPC), BMP-formatted graphic might be uploaded.
        /// </summary>
        public byte[] OEMLogoBitmap { get { return ManagementObject.GetValue<byte[]>("OEMLogoBitmap"); } }
        /// <summary>
        /// Free-form strings defined by the OEM.
        /// </summary>
        public string[] OEMStringArray { get { return ManagementObject.GetValue<string[]>("OEMStringArray"); } }
        /// <summary>
        /// If True, the computer system is a member of a domain. Otherwise, False. When False, the computer is a member of a workgroup.
        /// </summary>
        public bool PartOfDomain { get { return ManagementObject.GetValue<bool>("PartOfDomain"); } }
        /// <summary>
        /// Time delay, in seconds, before a system that goes directly between power states (for example, Suspend to Resume) attempts to reset.
        /// </summary>
        public long PauseAfterReset { get { return ManagementObject.GetValue<long>("PauseAfterReset"); } }
        /// <summary>
        /// Type of system indicating the predominant usage or role. 
        /// Values are: Unspecified(0), Desktop(1), Mobile(2), Workstation(3), EnterpriseServer(4), SOHOServer(5), ApplicanceServer(6).
        /// </summary>
        public Win32_PCSystemType PCSystemType { get { return ManagementObject.GetValue<Win32_PCSystemType>("PCSystemType"); } }
        /// <summary>
        /// Extensions to the PCsystemType. 
        /// Value of 8 indicates a system implementing the Slate personal computer type; a value of 9 indicates the system implements the Maximum personal computer type.
        /// </summary>
        public Win32_PCSystemTypeEx PCSystemTypeEx { get { return ManagementObject.GetValue<Win32_PCSystemTypeEx>("PCSystemTypeEx"); } }
        /// <summary>
        /// Capabilities of the device. The meaning of the enumerated values that can be written to this property is described below. Each value is defined from the perspective of an attached management application.
        /// Array entries might contain indicated additional information. For example, the System Hibernate entry might contain guidance such as "critical suspend not supported." The Wake Timers entry might contain "disabled," "wake of S1-S3 state supported only," or "resume from suspend or hibernate not supported."
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities { get { return ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities"); } }
        /// <summary>
        /// If True, the device can be power-managed. 
        /// For management of software applications, it is a best practice to assume that the power management features of a device are active, rather than using this property. 
        /// When this property is True, this does not guarantee that the device can be managed. When it is False, it is certain that the power management features are not supported. 
        /// When True, the device might restrict the functionality of attached management or operating system software. When False, an attached software can use the power management features of the device.
        /// </summary>
        public override bool PowerManagementSupported { get { return ManagementObject.GetValue<bool>("PowerManagementSupported"); } }
        /// <summary>
        /// Power-on password status of the system.
        /// </summary>
        public Win32_Status PowerOnPasswordStatus { get { return ManagementObject.GetValue<Win32_Status>("PowerOnPasswordStatus"); } }
        /// <summary>
        /// Current power state of a device.
        /// </summary>
        public override Win32_PowerState PowerState { get { return ManagementObject.GetValue<Win32_PowerState>("PowerState"); } }
        /// <summary>
        /// Power supply state of the system at last system shutdown. 
        /// Values are: None(0), Safe Power(3), Unknown(2), Warning(4), Critical(5), NonRecoverable(6).
        /// </summary>
        public Win32_PowerSupplyState PowerSupplyState { get { return ManagementObject.GetValue<Win32_PowerSupplyState>("PowerSupplyState"); } }
        /// <summary>
        /// Primary user's phone number.
        /// </summary>
        public override string PrimaryOwnerContact { get { return ManagementObject.GetValue<string>("PrimaryOwnerContact"); } }
        /// <summary>
        /// Name of the primary system owner. 
        /// The primary system owner is the name of the User object associated with this computer. 
        /// The information required for creating or setting this value is stored in the registry. 
        /// When this property is set on a computer, it changes the value of RegisteredUser in the registry, and the change is reflected in Systems Properties dialog box.
        /// </summary>
        public override string PrimaryOwnerName { get { return ManagementObject.GetValue<string>("PrimaryOwnerName"); } }
        /// <summary>
        /// Form of automatic reset that is implemented for a device, providing the capability exists. 
        /// If not exists or unknown, set value to "1". 
        /// Other values are Enabled("2"), Disabled("3"), and Not_Implemented("4").
        /// </summary>
        public override Win32_ResetCapibility ResetCapability { get { return ManagementObject.GetValue<Win32_ResetCapibility>("ResetCapability"); } }
        /// <summary>
        /// Number of automatic resets since the last reset.
        /// </summary>
        public short ResetCount { get { return ManagementObject.GetValue<short>("ResetCount"); } }
        /// <summary>
        /// Number of consecutive times a system reset is attempted. A value of -1 indicates that the limit is unknown.
        /// </summary>
        public short ResetLimit { get { return ManagementObject.GetValue<short>("ResetLimit"); } }
        /// <summary>
        /// See base class
        /// </summary>
        public override string[] Roles { get { return ManagementObject.GetValue<string[]>("Roles"); } set { throw new NotSupportedException(); } }
        /// <summary>
        /// Current status of an object. Various operational and non-operational statuses can be defined. Operational statuses are "OK", "Degraded" and "Pred Fail". "Pred Fail" indicates that an element might be functioning properly but is predicting a possible failure in the near future. Non-operational statuses can also be specified. These are "Error", "Starting", "Stopping" and "Service". The latter, "Service", could apply during mirror-resilvering of a disk or reload of a user permission list. In any case, the value should not be interpreted as a "health check" of the object. Instead, it should be only used as an indication of whether or not the object is available to be used at the time that the property value was sampled.
        /// </summary>
        public override string Status { get { return ManagementObject.GetValue<string>("Status"); } }
        /// <summary>
        /// Support contact descriptions for the computer system.
        /// </summary>
        public string[] SupportContactDescription { get { return ManagementObject.GetValue<string[]>("SupportContactDescription"); } }
        /// <summary>
        /// Product family that a manufacturer assigns to a computer.
        /// </summary>
        public string SystemFamily { get { return ManagementObject.GetValue<string>("SystemFamily"); } }
        /// <summary>
        /// Product SKU that a manufacturer assigns to a computer. 
        /// For example, a notebook computer could have a SKU of "LL234AV'.
        /// </summary>
        public string SystemSKUNumber { get { return ManagementObject.GetValue<string>("SystemSKUNumber"); } }
        /// <summary>
        /// Time delay, in seconds, of the computer system startup, before calling a boot program. 
        /// If -1, the startup delay is determined by basic input/output system (BIOS).
        /// </summary>
        public ushort SystemStartupDelay { get { return ManagementObject.GetValue<ushort>("SystemStartupDelay"); } }
        /// <summary>
        /// Array owrite entries, each string containing an operating system start-up line.
        /// </summary>
        public string[] SystemStartupOptions { get { return ManagementObject.GetValue<string[]>("SystemStartupOptions"); } }
        /// <summary>
        /// Hexadecimal representation of the computer system start-up setting.
        /// </summary>
        public byte SystemStartupSetting { get { return ManagementObject.GetValue<byte>("SystemStartupSetting"); } }
        /// <summary>
        /// System running on the computer. Can be, for example, an x86-based PC or an MIPS computer. 
        /// Values are: "X86-based" and "MIPS-based".
        /// </summary>
        public string SystemType { get { return ManagementObject.GetValue<string>("SystemType"); } }
        /// <summary>
        /// Thermal state of the system when last booted. 
        /// Values are: Unknown(2), Safe(3), Warning(4), Critical(5), NonRecoverable(6).
        /// </summary>
        public Win32_ThermalState ThermalState { get { return ManagementObject.GetValue<Win32_ThermalState>("ThermalState"); } }
        /// <summary>
        /// Total amount of physical memory, in bytes, available to the operating system.
        /// </summary>
        public ulong TotalPhysicalMemory { get { return ManagementObject.GetValue<ulong>("TotalPhysicalMemory"); } }
        /// <summary>
        /// Name of a user that is logged on currently.
        /// </summary>
        public string UserName { get { return ManagementObject.GetValue<string>("UserName"); } }
        /// <summary>
        /// Wake-up type used by a waking mechanism of the computer system. 
        /// Values are: Reserved(0), Other(1), Unknown(2), APMTimer(3), ModemRing(4), LANRemote(5), PowerSwitch(6), PCIPME(7), ACPowerRestored(8)
        /// </summary>
        public Win32_WakeUpType WakeUpType { get { return ManagementObject.GetValue<Win32_WakeUpType>("WakeUpType"); } }
        /// <summary>
        /// Name of the workgroup for this computer.
        /// </summary>
        public string Workgroup { get { return ManagementObject.GetValue<string>("Workgroup"); } }
        /// <summary>
        /// Every property reads the wrapped management object on each call, so values are never
        /// cached. A property that the running Windows version lacks, such as the ones marked as
        /// needing Windows Vista, depends on GetValue to supply a result.
        /// </summary>
        public Win32_ComputerSystem(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
        /// <summary>
        /// WMI does not implement SetPowerState for Win32_ComputerSystem.
        /// </summary>
        public override uint SetPowerState(Win32_PowerState PowerState, DateTime Time)
        {
            throw new NotSupportedException();
        }
    }
}
