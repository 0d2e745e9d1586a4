/*
 * Exposes one disk drive record from WMI as typed, read-only properties. Each getter reads its
 * value on every access from the inherited ManagementObject by passing the WMI property name to
 * GetValue<T>, where T is the property's declared type, so nothing is cached here and each read
 * reflects the wrapped object. Properties marked override fill in members declared by
 * CIM_DiskDrive, and the rest are added by this class. The constructor only hands the wrapped
 * object to the base class, and this class holds no fields of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
    /// <summary>
    /// These attributes mirror the Amendment, Dynamic and Provider qualifiers of the WMI class, and
    /// Guid assigns the type's GUID through System.Runtime.InteropServices.
    /// </summary>
    [AMENDMENT]
    [Dynamic]
    [Provider("CIMWin32")]
    [Guid("8502C4B2-5FBB-11D2-AAC1-006008C78BC7")]
    internal class Win32_DiskDrive : CIM_DiskDrive
    {
        /// <summary>
        /// The return type is an enum rather than a raw number, so turning the stored value into
        /// Win32_DeviceAvailability is left to GetValue&lt;T&gt;; the same holds for
        /// ConfigManagerErrorCode below.
        /// </summary>
        public override Win32_DeviceAvailability Availability
        {
            get
            {
                return ManagementObject.GetValue<Win32_DeviceAvailability>("Availability");
            }
        }

        /// <summary>
        /// This property is added here rather than overridden, and like the other geometry values
        /// it is returned as read, with no arithmetic or unit conversion in this class.
        /// </summary>
        public UInt32 BytesPerSector
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("BytesPerSector");
            }
        }

        /// <summary>
        /// The key string is passed unchanged and is what selects the WMI property, so renaming the
        /// C# property must leave the string as it is.
        /// </summary>
        public override UInt16[] Capabilities
        {
            get
            {
                return ManagementObject.GetValue<UInt16[]>("Capabilities");
            }
        }

        /// <summary>
        /// This getter does no null check and makes no copy; the array comes straight from
        /// GetValue&lt;T&gt; to the caller.
        /// </summary>
        public override String[] CapabilityDescriptions
        {
            get
            {
                return ManagementObject.GetValue<String[]>("CapabilityDescriptions");
            }
        }

        public override String Caption
        {
            get
            {
                return ManagementObject.GetValue<String>("Caption");
            }
        }

        public override String CompressionMethod
        {
            get
            {
                return ManagementObject.GetValue<String>("CompressionMethod");
            }
        }

        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode
        {
            get
            {
                return ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode");
            }
        }

        public override Boolean ConfigManagerUserConfig
        {
            get
            {
                return ManagementObject.GetValue<Boolean>("ConfigManagerUserConfig");
            }
        }

        public override String CreationClassName
        {
            get
            {
                return ManagementObject.GetValue<String>("CreationClassName");
            }
        }

        public override UInt64 DefaultBlockSize
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("DefaultBlockSize");
            }
        }

        public override String Description
        {
            get
            {
                return ManagementObject.GetValue<String>("Description");
            }
        }

        /// <summary>
        /// The key is spelled DeviceId while the property is DeviceID; the key, not the C# name,
        /// selects the WMI property, so keep its spelling when editing.
        /// </summary>
        public override string DeviceID
        {
            get
            {
                return ManagementObject.GetValue<String>("DeviceId");
            }
        }

        public override Boolean ErrorCleared
        {
            get
            {
                return ManagementObject.GetValue<Boolean>("ErrorCleared");
            }
        }

        public override String ErrorDescription
        {
            get
            {
                return ManagementObject.GetValue<String>("ErrorDescription");
            }
        }

        public override String ErrorMethodology
        {
            get
            {
                return ManagementObject.GetValue<String>("ErrorMethodology");
            }
        }

        public String FirmwareRevision
        {
            get
            {
                return ManagementObject.GetValue<String>("FirmwareRevision");
            }
        }

        public UInt32 Index
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("Index");
            }
        }

        /// <summary>
        /// Because the property is typed DateTime, GetValue&lt;T&gt; is where the stored value
        /// becomes a DateTime; this getter adds no parsing of its own.
        /// </summary>
        public override DateTime InstallDate
        {
            get
            {
                return ManagementObject.GetValue<DateTime>("InstallDate");
            }
        }

        public String InterfaceType
        {
            get
            {
                return ManagementObject.GetValue<String>("InterfaceType");
            }
        }

        public override UInt32 LastErrorCode
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("LastErrorCode");
            }
        }

        public String Manufacturer
        {
            get
            {
                return ManagementObject.GetValue<String>("Manufacturer");
            }
        }

        public override UInt64 MaxBlockSize
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("MaxBlockSize");
            }
        }

        public override UInt64 MaxMediaSize
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("MaxMediaSize");
            }
        }

        public Boolean MediaLoaded
        {
            get
            {
                return ManagementObject.GetValue<Boolean>("MediaLoaded");
            }
        }

        public String MediaType
        {
            get
            {
                return ManagementObject.GetValue<String>("MediaType");
            }
        }

        public override UInt64 MinBlockSize
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("MinBlockSize");
            }
        }

        public String Model
        {
            get
            {
                return ManagementObject.GetValue<String>("Model");
            }
        }

        public override String Name
        {
            get
            {
                return ManagementObject.GetValue<String>("Name");
            }
        }

        public override Boolean NeedsCleaning
        {
            get
            {
                return ManagementObject.GetValue<Boolean>("NeedsCleaning");
            }
        }

        public override UInt32 NumberOfMediaSupported
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("NumberOfMediaSupported");
            }
        }

        public UInt32 Partitions
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("Partitions");
            }
        }

        /// <summary>
        /// As with DeviceID, the key's casing differs from the property name, and only the key
        /// selects the WMI property.
        /// </summary>
        public override String PNPDeviceID
        {
            get
            {
                return ManagementObject.GetValue<String>("PnpDeviceId");
            }
        }

        /// <summary>
        /// The result is an array of Win32_PowerCaps values, so converting each element happens
        /// inside GetValue&lt;T&gt;, as it does for the single enum properties.
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities
        {
            get
            {
                return ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities");
            }
        }

        public override Boolean PowerManagementSupported
        {
            get
            {
                return ManagementObject.GetValue<Boolean>("PowerManagementSupported");
            }
        }

        /// <summary>
        /// The SCSI properties use different widths, UInt32 for the bus and UInt16 for logical
        /// unit, port and target; each getter passes its own width as T, so changing a property's
        /// type means changing the T in its call too.
        /// </summary>
        public UInt32 SCSIBus
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("SCSIBus");
            }
        }

        public UInt16 SCSILogicalUnit
        {
            get
            {
                return ManagementObject.GetValue<UInt16>("SCSILogicalUnit");
            }
        }

        public UInt16 SCSIPort
        {
            get
            {
                return ManagementObject.GetValue<UInt16>("SCSIPort");
            }
        }

        public UInt16 SCSITargetId
        {
            get
            {
                return ManagementObject.GetValue<UInt16>("SCSITargetId");
            }
        }

        public UInt32 SectorsPerTrack
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("SectorsPerTrack");
            }
        }

        public String SerialNumber
        {
            get
            {
                return ManagementObject.GetValue<String>("SerialNumber");
            }
        }

        public UInt32 Signature
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("Signature");
            }
        }

        /// <summary>
        /// Size is read directly rather than computed from the sector count and sector size, and
        /// nothing here checks that it agrees with TotalSectors or BytesPerSector.
        /// </summary>
        public UInt64 Size
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("Size");
            }
        }

        public override String Status
        {
            get
            {
                return ManagementObject.GetValue<String>("Status");
            }
        }

        public override UInt16 StatusInfo
        {
            get
            {
                return ManagementObject.GetValue<UInt16>("StatusInfo");
            }
        }

        public override String SystemCreationClassName
        {
            get
            {
                return ManagementObject.GetValue<String>("SystemCreationClassName");
            }
        }

        public override String SystemName
        {
            get
            {
                return ManagementObject.GetValue<String>("SystemName");
            }
        }

        /// <summary>
        /// TotalCylinders, TotalSectors and TotalTracks are read as UInt64, while TotalHeads,
        /// SectorsPerTrack and TracksPerCylinder are read as UInt32; each getter's T follows its
        /// declared type.
        /// </summary>
        public UInt64 TotalCylinders
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("TotalCylinders");
            }
        }

        public UInt32 TotalHeads
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("TotalHeads");
            }
        }

        public UInt64 TotalSectors
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("TotalSectors");
            }
        }

        public UInt64 TotalTracks
        {
            get
            {
                return ManagementObject.GetValue<UInt64>("TotalTracks");
            }
        }

        public UInt32 TracksPerCylinder
        {
            get
            {
                return ManagementObject.GetValue<UInt32>("TracksPerCylinder");
            }
        }

        /// <summary>
        /// The wrapped object arrives in a DisposableValue and goes straight to the base
        /// constructor; this class does no setup of its own, so what an instance can read depends
        /// on how the base class stores and exposes it.
        /// </summary>
        public Win32_DiskDrive(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
