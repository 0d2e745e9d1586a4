using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
    /// <summary>
    /// Read-only wrapper over one Win32_CDROMDrive management object. Every getter goes back to
    /// ManagementObject on each access, so two reads of the same property can differ if the drive
    /// or its disc changes in between. The string passed to GetValue selects the management
    /// property, and the type argument is the type it is read as. Renaming a C# property leaves the
    /// lookup alone, but editing the string or the type argument changes what is read. Members
    /// marked override replace those of CIM_CDROMDrive, so callers holding the base type get these
    /// readings too. Drive, Manufacturer, the SCSI fields and the volume fields exist only on this
    /// class. The attributes restate the qualifiers of the management class this type is named
    /// after.
    /// </summary>
    [ProviderAttribute("CIMWin32")]
    [DynamicAttribute]
    [Guid("8502C4B3-5FBB-11D2-AAC1-006008C78BC7")]
    [AMENDMENT]
    class Win32_CDROMDrive : CIM_CDROMDrive
    {
        /// <summary>
        /// <para>State and status of the logical device. If this property does not apply to the logical device, for example when it is reserved, enter 1, 
        /// "Other". OR, if this property is only defined for certain devices, the following values apply.</para>
        /// <para>For the CD-ROM and floppy drive devices, handicapped access is indicated by using the Other value of this property and specifying 
        /// "Handicapped access" in the AdditionalAvailability or OtherAvailabilityDescription property.</para>
        /// </summary>
        public override Win32_DeviceAvailability Availability
        {
            get { return ManagementBaseObjectExtends.GetValue<Win32_DeviceAvailability>(ManagementObject, "Availability"); }
        }
        /// <summary>
        /// Array of enumerated values that indicate a device's capabilities.
        /// </summary>
        public override ushort[] Capabilities
        {
            get { return ManagementBaseObjectExtends.GetValue<ushort[]>(ManagementObject, "Capabilities"); }
        }
        /// <summary>
        /// Array of strings, where each string describes an individual entry into the Capabilities array.
        /// </summary>
        public override string[] CapabilityDescriptions
        {
            // This array runs parallel to Capabilities: the description at index i belongs to the
            // code at index i. Read the two together and match them by position, not by searching
            // for text.
            get { return ManagementBaseObjectExtends.GetValue<string[]>(ManagementObject, "CapabilityDescriptions"); }
        }
        /// <summary>
        /// Short textual description  of the object.
        /// </summary>
        public override string Caption
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Caption"); }
        }
        /// <summary>
        /// Method used to compress data on the device.  For example,  the value may indicate that software compression is used or 
        /// that hardware compression is used (if the device supports hardware compression).
        /// </summary>
        public override string CompressionMethod
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "CompressionMethod"); }
        }
        /// <summary>
        /// A CONFIGMANAGER error code; if the device is not in error, the value is zero.
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode
        {
            get { return ManagementBaseObjectExtends.GetValue<Win32_ConfigurationManagerErrorCode>(ManagementObject, "ConfigManagerErrorCode"); }
        }
        /// <summary>
        /// If <b>true</b>, the user has specified that a driver should be manually installed.
        /// </summary>
        public override bool ConfigManagerUserConfig
        {
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "ConfigManagerUserConfig"); }
        }
        /// <summary>
        /// Name of the first concrete class in the inheritance chain of a logical device that contains the device. The property is inherited from the 
        /// CIM_LogicalDevice class.
        /// </summary>
        public override string CreationClassName
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "CreationClassName"); }
        }
        /// <summary>
        /// Default block size, in bytes, for the device.
        /// </summary>
        public override ulong DefaultBlockSize
        {
            // DefaultBlockSize should fall between MinBlockSize and MaxBlockSize, all in bytes.
            // For example, with a minimum of 512 and a maximum of 2048, a default of 1024 is
            // inside the range.
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "DefaultBlockSize"); }
        }
        /// <summary>
        /// Description of the object.
        /// </summary>
        public override string Description
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Description"); }
        }
        /// <summary>
        /// Unique identifier of the CD-ROM drive.
        /// </summary>
        public override string DeviceID
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "DeviceId"); }
        }
        /// <summary>
        /// If the device is configured, drive contains the letter of the drive.  For example, drive contains D for a device whose drive letter is D:.  
        /// If the device is disabled, drive is NULL.
        /// </summary>
        public string Drive
        {
            // A disabled drive has no letter. Code that builds a path such as "D:\" from this
            // value has to handle that case before concatenating.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Drive"); }
        }
        /// <summary>
        /// Describes whether the drive integrity is enabled. If <b>true</b>, drive integrity is enabled. If <b>false</b>, drive integrity was disabled 
        /// because of a detected error or problem.
        /// </summary>
        public bool DriveIntegrity
        {
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "DriveIntegrity"); }
        }
        /// <summary>
        /// If <b>true</b>, the error reported in LastErrorCode is now cleared.
        /// </summary>
        public override bool ErrorCleared
        {
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "ErrorCleared"); }
        }
        /// <summary>
        /// More information about the error recorded in LastErrorCode, and information about any corrective actions that may be taken.
        /// </summary>
        public override string ErrorDescription
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "ErrorDescription"); }
        }
        /// <summary>
        /// Free-form string describing the error detection and correction methodology used on the hardware media device.
        /// </summary>
        public override string ErrorMethodology
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "ErrorMethodology"); }
        }
        /// <summary>
        /// <para>Integer that represents various filesystem capabilities as a bitmask. If this property has a value of 1974 (hexadecimal 
        /// 0x000007B6), all of the following are supported:</para>
        /// <para>FILE_CASE_SENSITIVE_SEARCH</para>
        /// <para>FILE_CASE_PRESERVED_NAMES</para>
        /// <para>FILE_UNICODE_ON_DISK</para>
        /// <para>FILE_PERSISTENT_ACLS</para>
        /// <para>FILE_FILE_COMPRESSION</para>
        /// <para>FILE_VOLUME_QUOTAS</para>
        /// </summary>
        public ushort FileSystemFlags
        {
            // The summary's 1974 and 0x07B6 are the same number: 7×256 + 11×16 + 6 = 1974. This
            // property is a 16-bit ushort, so any flag above bit 15 can only show up in
            // FileSystemFlagsEx, which is read as a uint.
            get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "FileSystemFlags"); }
        }
        /// <summary>
        /// Describes extended filesystem characteristics of the drive, as determined through WMI.
        /// </summary>
        public uint FileSystemFlagsEx
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "FileSystemFlagsEx"); }
        }
        /// <summary>
        /// Label by which the object is known. When subclassed, the property can be overridden to be a key property.
        /// </summary>
        public string Id
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Id"); }
        }
        /// <summary>
        /// Date and time a device was set up by a user or by an installation program. Multiple setups result in a later installation date.
        /// </summary>
        public override DateTime InstallDate
        {
            get { return ManagementBaseObjectExtends.GetValue<DateTime>(ManagementObject, "InstallDate"); }
        }
        /// <summary>
        /// Most recent error code reported by the logical device.
        /// </summary>
        public override uint LastErrorCode
        {
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "LastErrorCode"); }
        }
        /// <summary>
        /// Name of the device manufacturer.
        /// </summary>
        public string Manufacturer
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Manufacturer"); }
        }
        /// <summary>
        /// Maximum block size, in bytes, for a removable disk.
        /// </summary>
        public override ulong MaxBlockSize
        {
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "MaxBlockSize"); }
        }
        /// <summary>
        /// Maximum length, in bytes, of a filename component supported by a file system.
        /// </summary>
        public uint MaximumComponentLength
        {
            // This limit applies to one path segment, not the whole path. With a value of 255,
            // "dir\file" passes only if "dir" and "file" are each at most 255 bytes.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "MaximumComponentLength"); }
        }
        /// <summary>
        /// If the media supports variable block sizes, this value contains a non-zero value for the maximum media size in bytes. If the media supports 
        /// only one block size or variable block sizes and the manufacturer did not specify the maximum size, the value is 0. You can verify the 
        /// presence of the Unspecified maximum block size feature by interpreting the value contained in properties such as Capabilities in this class, 
        /// NumberOfMediaSupported, DefaultBlockSize, MinBlockSize and MaxBlockSize in the Win32_DiskDrive class, and Availability in this class.
        /// </summary>
        public override ulong MaxMediaSize
        {
            // Zero means no maximum was given, not that the medium is empty. Check for zero before
            // using this as a capacity or a divisor.
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "MaxMediaSize"); }
        }
        /// <summary>
        /// If <b>true</b>, the removable media is constantly spinning.
        /// </summary>
        public bool MediaLoaded
        {
            // VolumeName, VolumeSerialNumber and SerialNumber describe the inserted disc rather
            // than the drive. Check this flag before relying on them.
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "MediaLoaded"); }
        }
        /// <summary>
        /// Type of media used or accessible by the device. Examples for disk media type are "3\-1/2 Inch Floppy Disk," "5\-1/4 Inch Floppy Disk," and 
        /// "Fixed Hard Disk Drive." Examples for tape media type are "1/4 Inch Cartridge Tape," "3480 Cartridge Tape," and "3580 Cartridge Tape."
        /// </summary>
        public string MediaType
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "MediaType"); }
        }
        /// <summary>
        /// Vendor-assigned revision of the logical device or media.
        /// </summary>
        public string MfrAssignedRevisionLevel
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "MfrAssignedRevisionLevel"); }
        }
        /// <summary>
        /// Minimum block size, in bytes, for the removable disk. This property, along with MaxBlockSize, sets the limits on possible block sizes for 
        /// which calculated parameters can be equated.
        /// </summary>
        public override ulong MinBlockSize
        {
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "MinBlockSize"); }
        }
        /// <summary>
        /// Label by which the object is known. When subclassed, the Name property can be overridden to be a key property.
        /// </summary>
        public override string Name
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Name"); }
        }
        /// <summary>
        /// If <b>true</b>, an action needs to be performed to clean this device.
        /// </summary>
        public override bool NeedsCleaning
        {
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "NeedsCleaning"); }
        }
        /// <summary>
        /// Number of media supported. If the device does not know the maximum media size, a value of zero is defined for this property.
        /// </summary>
        public override uint NumberOfMediaSupported
        {
            // Zero here means the maximum media size is unknown, so it cannot be taken as a count
            // of zero media.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "NumberOfMediaSupported"); }
        }
        /// <summary>
        /// Windows Plug and Play device identifier of the logical device.
        /// </summary>
        public override string PNPDeviceID
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "PnpDeviceId"); }
        }
        /// <summary>
        /// Specific power-related capabilities of a logical device. Refer to the CIM_LogicalDevice.PowerManagementSupported property for additional information. 
        /// Values are as follows:
        /// <ul>
        ///    <li>Unknown (0)</li> 
        ///    <li>Not Supported (1)</li> 
        ///    <li>Disabled (2)</li> 
        ///    <li>Enabled (3)</li> 
        ///    <li>Power Saving Modes Entered Automatically (4)</li> 
        ///    <li>Power State Settable (5)</li> 
        ///    <li>Power Cycling Supported (6)</li> 
        ///    <li>Timed Power On Supported (7)</li> 
        /// </ul>
        /// <para>A value of 0 (Unknown) states that the power management capabilities need to be consulted in the Capabilities Array.</para>
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities
        {
            // This is an array, and a single 0 (Unknown) entry points the reader to Capabilities
            // instead of giving an answer here.
            get { return ManagementBaseObjectExtends.GetValue<Win32_PowerCaps[]>(ManagementObject, "PowerManagementCapabilities"); }
        }
        /// <summary>
        /// <para>If true, the device can be power managed - that is, put into a nondefault power state.</para>
        /// <para>False indicates that the device does not support power management.</para>
        /// </summary>
        public override bool PowerManagementSupported
        {
            get { return ManagementBaseObjectExtends.GetValue<bool>(ManagementObject, "PowerManagementSupported"); }
        }
        /// <summary>
        /// Revision for the device.  This value is assigned by the device manufacturer.
        /// </summary>
        public string RevisionLevel
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "RevisionLevel"); }
        }
        /// <summary>
        /// Version number of the SCSI bus to which the device is connected.
        /// </summary>
        public uint SCSIBus
        {
            // SCSIBus is read as a uint while SCSIPort, SCSILogicalUnit and SCSITargetId are
            // ushort. The four values together locate the device on its SCSI path.
            get { return ManagementBaseObjectExtends.GetValue<uint>(ManagementObject, "SCSIBus"); }
        }
        /// <summary>
        /// Unique identifier of the Logical Unit for the device on the SCSI bus.
        /// </summary>
        public ushort SCSILogicalUnit
        {
            get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "SCSILogicalUnit"); }
        }
        /// <summary>
        /// Version number of the SCSI port to which the device is connected.
        /// </summary>
        public ushort SCSIPort
        {
            get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "SCSIPort"); }
        }
        /// <summary>
        /// Unique identifier of the target device on the SCSI port.
        /// </summary>
        public ushort SCSITargetId
        {
            get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "SCSITargetId"); }
        }
        /// <summary>
        /// Manufacturer allocated number used to identify the physical media.
        /// </summary>
        public string SerialNumber
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SerialNumber"); }
        }
        /// <summary>
        /// Size of the drive, if it can be determined.
        /// </summary>
        public ulong Size
        {
            get { return ManagementBaseObjectExtends.GetValue<ulong>(ManagementObject, "Size"); }
        }
        /// <summary>
        /// Current status of the object. Various operational and nonoperational statuses can be defined. Operational statuses include: "OK", "Degraded", 
        /// and "Pred Fail" (an element, such as a SMART\-enabled hard disk drive, may be functioning properly but predicting a failure in the near future). 
        /// Nonoperational statuses include: "Error", "Starting", "Stopping", and "Service". The latter, "Service", could apply during mirror\-resilvering of 
        /// a disk, reload of a user permissions list, or other administrative work. Not all such work is online, yet the managed element is neither "OK" 
        /// nor in one of the other states.
        /// </summary>
        public override string Status
        {
            // Status is free text, so checks compare strings such as "OK". The listed values are
            // the known ones; the type does not enforce them.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "Status"); }
        }
        /// <summary>
        /// <para>State information of an entry in the Status property.</para>
        /// <para>For the CD\-ROM and floppy drive devices, handicapped access is indicated by using the Other value of the Availability 
        /// property (defined in CIM_LogicalDevice) and specifying "Handicapped access" in the AdditionalAvailability or 
        /// OtherAvailabilityDescription property.</para>
        /// </summary>
        public override ushort StatusInfo
        {
            get { return ManagementBaseObjectExtends.GetValue<ushort>(ManagementObject, "StatusInfo"); }
        }
        /// <summary>
        /// Creation class name of the scoping system. See the System Creation Class Name property in the CIM_LogicalElement class for usage. (The class 
        /// names are made available to the device manufacturers, who load the driver software that creates the object.)
        /// </summary>
        public override string SystemCreationClassName
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SystemCreationClassName"); }
        }
        /// <summary>
        /// Name of the scoping system. See the System Name property in the CIM_LogicalElement class for usage. (The names are made available to the 
        /// device manufacturers, who load the driver software that creates the object.)
        /// </summary>
        public override string SystemName
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "SystemName"); }
        }
        /// <summary>
        /// Observed maximum data transfer rate of the CD\-ROM drive, in kilobytes per second.
        /// </summary>
        public double TransferRate
        {
            // The rate is a double in kilobytes per second. At 1,200 kB/s, reading 700,000 kB
            // takes at least about 583 seconds, since this is the observed maximum.
            get { return ManagementBaseObjectExtends.GetValue<double>(ManagementObject, "TransferRate"); }
        }
        /// <summary>
        /// Volume name of the CD\-ROM disc mounted in the device, if any.
        /// </summary>
        public string VolumeName
        {
            // VolumeName and VolumeSerialNumber change when the disc is swapped. Despite its name,
            // the serial number is read as a string, not parsed as a number.
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "VolumeName"); }
        }
        /// <summary>
        /// Software/Logical volume serial number of the data in the CD\-ROM disc, if any.
        /// </summary>
        public string VolumeSerialNumber
        {
            get { return ManagementBaseObjectExtends.GetValue<string>(ManagementObject, "VolumeSerialNumber"); }
        }

        /// <summary>
        /// The constructor only hands the management object to the base class. Every getter reads
        /// through it afterwards, so it has to stay usable for as long as this instance's
        /// properties are read.
        /// </summary>
        public Win32_CDROMDrive(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
