/*
 * Turns device property keys into native property-key pairs, reads raw property bytes through the
 * SetupAPI calls, and converts them into managed values. The public-facing TryGet methods each
 * call GetDEVPROPKEY to get the native key, then call a private or internal overload that fills a
 * BUFFER_SIZE byte buffer. The bytes and their type tag then go to CastDEVPROP_TYPE. Other methods
 * wrap enumeration of device info data, interfaces, interface details and driver info, setting
 * each struct's Size field before the native call. Composite helpers chain those calls with && so
 * that a later step runs only after the earlier one succeeded.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    using Microsoft.Win32;
    using System.Runtime.InteropServices.ComTypes;
    using System.Text;
    using Headers;
    using System.Native.DeviceManagement.SerialAndParallelPort;
    using System.Native.DeviceManagement.Usb;
    using System.Native.DeviceManagement.Hid;
    using System.Native.DeviceManagement.Bluetooth;

    public static partial class DeviceManager
    {
        /// <summary>
        /// Format-id GUIDs that group the native property keys. A DEVPROPKEY built in GetDEVPROPKEY
        /// is one of these GUIDs plus a PropertyId, and only the pair names a property. The same
        /// PropertyId appears under several GUIDs.
        /// </summary>
        private static readonly Guid
            DEVICE_PROPERTY = new Guid("A45C254E-DF1C-4EFD-8020-67D146A850E0"),
            COMMON = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"),
            SETUP_CLASS_DHP = new Guid("D14D3EF3-66CF-4BA2-9D38-0DDB37AB4701"),
            PACKAGE_PROPERTIES = new Guid("CF73BB51-3ABF-44A2-85E0-9A3DC7A12132"),
            SAFE_REMOVAL = new Guid("AFD97640-86A3-4210-B67C-289C41AABE55"),
            DRIVER = new Guid("A8B865DD-2E3D-4094-AD97-E593A70C75D6"),
            EXPERIENCE = new Guid("80D81EA6-7473-4B0C-8216-EFC11A2C4C8B"),
            OTHER = new Guid("540B947E-8B40-45BC-A8A2-6A0B894CBDA2"),
            ACTIVITIES = new Guid("83DA6326-97A6-4088-9453-A1923F573B29"),
            SETUP_CLASS = new Guid("4321918B-F69E-470D-A5DE-4D88C75AD24B"),
            SETUP_CLASS_PROPERTIES = new Guid("259ABFFC-50A7-47CE-AF86-8C9A7D733662"),
            SETUP_CLASS_OTHER = new Guid("713D1703-A2E2-49F5-9214-56472EF3DA5C"),
            INTERFACE = new Guid("026E516E-B814-414B-83CD-856D6FEF4822"),
            INTERFACE_INSTANCE = new Guid("14C83A99-0B3F-44B7-BE4C-A178D3990564"),
            DEVICE_DISPLAY = new Guid("78C34FC8-104A-4ACA-9EA4-524D52996E57"),
            CONTAINER = new Guid("8C7ED206-3F8A-4827-B3AB-AE9E1FAEFC6C"),
            DEVICE_OTHER = new Guid("80497100-8C73-48B9-AAD9-CE387E19C56E"),
            DEVNODE_PROPERTY = new Guid("4340A6C5-93FA-4706-972C-7B648008A5A7");

        /// <summary>
        /// Maps each DEVPKEY enum value to its native (FormatId, PropertyId) pair with a fixed
        /// switch, so no state is read or changed. For example, DEVPKEY.Device_FriendlyName gives
        /// DEVICE_PROPERTY with PropertyId 0x0E (14). Both TryGetDeviceProperty(…, DEVPKEY, …) and
        /// TryGetDeviceInterfaceProperty(…, DEVPKEY, …) call this before reading.
        /// </summary>
        internal static DEVPROPKEY GetDEVPROPKEY(DEVPKEY key)
        {
            // Each case returns, so control reaches the throw below only for a value that has no
            // case.
            switch (key)
            {
                // NAME uses the COMMON group with id 0x0A. Device_ClassGuid also uses 0x0A, but
                // under DEVICE_PROPERTY, so the two keys stay distinct only through their
                // FormatId.
                case DEVPKEY.NAME:
                    return new DEVPROPKEY { FormatId = COMMON, PropertyId = 0x0000000Au };
                case DEVPKEY.Device_DeviceDesc:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000002u };
                case DEVPKEY.Device_HardwareIds:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000003u };
                case DEVPKEY.Device_CompatibleIds:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000004u };
                case DEVPKEY.Device_Service:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000006u };
                case DEVPKEY.Device_Class:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000009u };
                case DEVPKEY.Device_ClassGuid:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Au };
                case DEVPKEY.Device_Driver:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Bu };
                case DEVPKEY.Device_ConfigFlags:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Cu };
                case DEVPKEY.Device_Manufacturer:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Du };
                case DEVPKEY.Device_FriendlyName:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Eu };
                case DEVPKEY.Device_LocationInfo:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000000Fu };
                case DEVPKEY.Device_PDOName:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000010u };
                case DEVPKEY.Device_Capabilities:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000011u };
                case DEVPKEY.Device_UINumber:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000012u };
                case DEVPKEY.Device_UpperFilters:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000013u };
                case DEVPKEY.Device_LowerFilters:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000014u };
                case DEVPKEY.Device_BusTypeGuid:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000015u };
                case DEVPKEY.Device_LegacyBusType:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000016u };
                case DEVPKEY.Device_BusNumber:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000017u };
                case DEVPKEY.Device_EnumeratorName:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000018u };
                case DEVPKEY.Device_Security:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000019u };
                case DEVPKEY.Device_SecuritySDS:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Au };
                case DEVPKEY.Device_DevType:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Bu };
                case DEVPKEY.Device_Exclusive:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Cu };
                case DEVPKEY.Device_Characteristics:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Du };
                case DEVPKEY.Device_Address:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Eu };
                case DEVPKEY.Device_UINumberDescFormat:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x0000001Fu };
                case DEVPKEY.Device_PowerData:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000020u };
                case DEVPKEY.Device_RemovalPolicy:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000021u };
                case DEVPKEY.Device_RemovalPolicyDefault:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000022u };
                case DEVPKEY.Device_RemovalPolicyOverride:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000023u };
                case DEVPKEY.Device_InstallState:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000024u };
                case DEVPKEY.Device_LocationPaths:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000025u };
                case DEVPKEY.Device_BaseContainerId:
                    return new DEVPROPKEY { FormatId = DEVICE_PROPERTY, PropertyId = 0x00000026u };
                // From here the devnode status and relation keys use the DEVNODE_PROPERTY group,
                // and their ids start again at 2.
                case DEVPKEY.Device_DevNodeStatus:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000002u };
                case DEVPKEY.Device_ProblemCode:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000003u };
                case DEVPKEY.Device_EjectionRelations:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000004u };
                case DEVPKEY.Device_RemovalRelations:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000005u };
                case DEVPKEY.Device_PowerRelations:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000006u };
                case DEVPKEY.Device_BusRelations:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000007u };
                case DEVPKEY.Device_Parent:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000008u };
                case DEVPKEY.Device_Children:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x00000009u };
                case DEVPKEY.Device_Siblings:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x0000000Au };
                case DEVPKEY.Device_TransportRelations:
                    return new DEVPROPKEY { FormatId = DEVNODE_PROPERTY, PropertyId = 0x0000000Bu };
                case DEVPKEY.Device_Reported:
                    return new DEVPROPKEY { FormatId = DEVICE_OTHER, PropertyId = 0x00000002u };
                case DEVPKEY.Device_Legacy:
                    return new DEVPROPKEY { FormatId = DEVICE_OTHER, PropertyId = 0x00000003u };
                // Device_InstanceId shares the DEVICE_DISPLAY group with the DeviceDisplay_* keys
                // further down. Its id 0x100 (256) is set apart from their ids, which run from
                // 0x44 to 0x65.
                case DEVPKEY.Device_InstanceId:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x00000100u };
                case DEVPKEY.Device_ContainerId:
                    return new DEVPROPKEY { FormatId = CONTAINER, PropertyId = 0x00000002u };
                case DEVPKEY.Device_ModelId:
                    return new DEVPROPKEY { FormatId = EXPERIENCE, PropertyId = 0x00000002u };
                case DEVPKEY.Device_FriendlyNameAttributes:
                    return new DEVPROPKEY { FormatId = EXPERIENCE, PropertyId = 0x00000003u };
                case DEVPKEY.Device_ManufacturerAttributes:
                    return new DEVPROPKEY { FormatId = EXPERIENCE, PropertyId = 0x00000004u };
                case DEVPKEY.Device_PresenceNotForDevice:
                    return new DEVPROPKEY { FormatId = EXPERIENCE, PropertyId = 0x00000005u };
                case DEVPKEY.Numa_Proximity_Domain:
                    return new DEVPROPKEY { FormatId = OTHER, PropertyId = 0x00000001u };
                case DEVPKEY.Device_DHP_Rebalance_Policy:
                    return new DEVPROPKEY { FormatId = OTHER, PropertyId = 0x00000002u };
                case DEVPKEY.Device_Numa_Node:
                    return new DEVPROPKEY { FormatId = OTHER, PropertyId = 0x00000003u };
                case DEVPKEY.Device_BusReportedDeviceDesc:
                    return new DEVPROPKEY { FormatId = OTHER, PropertyId = 0x00000004u };
                case DEVPKEY.Device_SessionId:
                    return new DEVPROPKEY { FormatId = ACTIVITIES, PropertyId = 0x00000006u };
                case DEVPKEY.Device_InstallDate:
                    return new DEVPROPKEY { FormatId = ACTIVITIES, PropertyId = 0x00000064u };
                case DEVPKEY.Device_FirstInstallDate:
                    return new DEVPROPKEY { FormatId = ACTIVITIES, PropertyId = 0x00000065u };
                case DEVPKEY.Device_DriverDate:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000002u };
                case DEVPKEY.Device_DriverVersion:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000003u };
                case DEVPKEY.Device_DriverDesc:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000004u };
                case DEVPKEY.Device_DriverInfPath:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000005u };
                case DEVPKEY.Device_DriverInfSection:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000006u };
                case DEVPKEY.Device_DriverInfSectionExt:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000007u };
                case DEVPKEY.Device_MatchingDeviceId:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000008u };
                case DEVPKEY.Device_DriverProvider:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000009u };
                case DEVPKEY.Device_DriverPropPageProvider:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Au };
                case DEVPKEY.Device_DriverCoInstallers:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Bu };
                case DEVPKEY.Device_ResourcePickerTags:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Cu };
                case DEVPKEY.Device_ResourcePickerExceptions:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Du };
                case DEVPKEY.Device_DriverRank:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Eu };
                case DEVPKEY.Device_DriverLogoLevel:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x0000000Fu };
                case DEVPKEY.Device_NoConnectSound:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000011u };
                case DEVPKEY.Device_GenericDriverInstalled:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000012u };
                case DEVPKEY.Device_AdditionalSoftwareRequested:
                    return new DEVPROPKEY { FormatId = DRIVER, PropertyId = 0x00000013u };
                case DEVPKEY.Device_SafeRemovalRequired:
                    return new DEVPROPKEY { FormatId = SAFE_REMOVAL, PropertyId = 0x00000002u };
                case DEVPKEY.Device_SafeRemovalRequiredOverride:
                    return new DEVPROPKEY { FormatId = SAFE_REMOVAL, PropertyId = 0x00000003u };
                case DEVPKEY.DrvPkg_Model:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000002u };
                case DEVPKEY.DrvPkg_VendorWebSite:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000003u };
                case DEVPKEY.DrvPkg_DetailedDescription:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000004u };
                case DEVPKEY.DrvPkg_DocumentationLink:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000005u };
                case DEVPKEY.DrvPkg_Icon:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000006u };
                case DEVPKEY.DrvPkg_BrandingIcon:
                    return new DEVPROPKEY { FormatId = PACKAGE_PROPERTIES, PropertyId = 0x00000007u };
                // The setup-class filter, security and type keys reuse the Device_* ids (0x13,
                // 0x14, 0x19 to 0x1D) under the SETUP_CLASS group, so a class key and a device key
                // with the same id are still different keys.
                case DEVPKEY.DeviceClass_UpperFilters:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x00000013u };
                case DEVPKEY.DeviceClass_LowerFilters:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x00000014u };
                case DEVPKEY.DeviceClass_Security:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x00000019u };
                case DEVPKEY.DeviceClass_SecuritySDS:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x0000001Au };
                case DEVPKEY.DeviceClass_DevType:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x0000001Bu };
                case DEVPKEY.DeviceClass_Exclusive:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x0000001Cu };
                case DEVPKEY.DeviceClass_Characteristics:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS, PropertyId = 0x0000001Du };
                case DEVPKEY.DeviceClass_Name:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000002u };
                case DEVPKEY.DeviceClass_ClassName:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000003u };
                case DEVPKEY.DeviceClass_Icon:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000004u };
                case DEVPKEY.DeviceClass_ClassInstaller:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000005u };
                case DEVPKEY.DeviceClass_PropPageProvider:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000006u };
                case DEVPKEY.DeviceClass_NoInstallClass:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000007u };
                case DEVPKEY.DeviceClass_NoDisplayClass:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000008u };
                case DEVPKEY.DeviceClass_SilentInstall:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x00000009u };
                case DEVPKEY.DeviceClass_NoUseClass:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x0000000Au };
                case DEVPKEY.DeviceClass_DefaultService:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x0000000Bu };
                case DEVPKEY.DeviceClass_IconPath:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_PROPERTIES, PropertyId = 0x0000000Cu };
                case DEVPKEY.DeviceClass_DHPRebalanceOptOut:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_DHP, PropertyId = 0x00000002u };
                case DEVPKEY.DeviceClass_ClassCoInstallers:
                    return new DEVPROPKEY { FormatId = SETUP_CLASS_OTHER, PropertyId = 0x00000002u };
                case DEVPKEY.DeviceInterface_FriendlyName:
                    return new DEVPROPKEY { FormatId = INTERFACE, PropertyId = 0x00000002u };
                case DEVPKEY.DeviceInterface_Enabled:
                    return new DEVPROPKEY { FormatId = INTERFACE, PropertyId = 0x00000003u };
                case DEVPKEY.DeviceInterface_ClassGuid:
                    return new DEVPROPKEY { FormatId = INTERFACE, PropertyId = 0x00000004u };
                case DEVPKEY.DeviceInterfaceClass_DefaultInterface:
                    return new DEVPROPKEY { FormatId = INTERFACE_INSTANCE, PropertyId = 0x00000002u };
                case DEVPKEY.DeviceDisplay_IsShowInDisconnectedState:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x00000044u };
                case DEVPKEY.DeviceDisplay_IsNotInterestingForDisplay:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x0000004Au };
                case DEVPKEY.DeviceDisplay_Category:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x0000005au };
                case DEVPKEY.DeviceDisplay_UnpairUninstall:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x00000062u };
                case DEVPKEY.DeviceDisplay_RequiresUninstallElevation:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x00000063u };
                case DEVPKEY.DeviceDisplay_AlwaysShowDeviceAsConnected:
                    return new DEVPROPKEY { FormatId = DEVICE_DISPLAY, PropertyId = 0x00000065u };
            }

            // Reached only for a DEVPKEY value that has no case above, for example a value cast
            // from an integer outside the enum.
            throw new ArgumentOutOfRangeException("key");
        }

        /// <summary>
        /// Converts the raw bytes returned by a property read into a managed object chosen by the
        /// type tag. length is the byte count reported by the native call, and only the first
        /// length bytes of buffer are used. Fixed-size types need length to equal their exact size,
        /// or a FormatException is thrown. BitConverter reads in the machine's byte order. Strings
        /// are read as UTF-16.
        /// </summary>
        internal static object CastDEVPROP_TYPE(DEVPROP_TYPE propertyType, byte[] buffer, int length)
        {
            switch (propertyType)
            {
                // An EMPTY or NULL tag carries no data, so null is returned without looking at
                // buffer or length.
                case DEVPROP_TYPE.EMPTY:
                case DEVPROP_TYPE.NULL:
                    {
                        return null;
                    }
                case DEVPROP_TYPE.SBYTE:
                    {
                        // A one-byte value: byte 0 is reinterpreted as signed, so 0xFF becomes -1.
                        if (length != (sizeof(sbyte))) throw new FormatException();
                        return (sbyte)buffer[0];
                    }
                case DEVPROP_TYPE.BYTE:
                    {
                        if (length != (sizeof(byte))) throw new FormatException();
                        return (byte)buffer[0];
                    }
                case DEVPROP_TYPE.GUID:
                    {
                        // A GUID must be exactly 16 bytes.
                        if (length != 16) throw new FormatException();
                        // The bytes are copied into a 16-byte array because the Guid byte-array
                        // constructor needs an array of exactly that length, and the read buffer
                        // is BUFFER_SIZE bytes long.
                        byte[] newGuidBuff = new byte[length];
                        Buffer.BlockCopy(buffer, 0, newGuidBuff, 0, length);
                        return new Guid(newGuidBuff);
                    }
                case DEVPROP_TYPE.INT16:
                    {
                        // The integer cases from here to UINT64 each check the exact width (2, 4
                        // or 8 bytes) and read from offset 0.
                        if (length != (sizeof(short))) throw new FormatException();
                        return BitConverter.ToInt16(buffer, 0);
                    }

                case DEVPROP_TYPE.UINT16:
                    {
                        if (length != (sizeof(ushort))) throw new FormatException();
                        return BitConverter.ToUInt16(buffer, 0);
                    }
                case DEVPROP_TYPE.INT32:
                    {
                        if (length != (sizeof(int))) throw new FormatException();
                        return BitConverter.ToInt32(buffer, 0);
                    }
                case DEVPROP_TYPE.UINT32:
                    {
                        if (length != (sizeof(uint))) throw new FormatException();
                        return BitConverter.ToUInt32(buffer, 0);
                    }
                case DEVPROP_TYPE.INT64:
                    {
                        if (length != (sizeof(long))) throw new FormatException();
                        return BitConverter.ToInt64(buffer, 0);
                    }
                case DEVPROP_TYPE.UINT64:
                    {
                        if (length != (sizeof(ulong))) throw new FormatException();
                        return BitConverter.ToUInt64(buffer, 0);
                    }
                case DEVPROP_TYPE.FLOAT:
                    {
                        // FLOAT and DOUBLE are the 4-byte and 8-byte IEEE values, read directly.
                        if (length != (sizeof(float))) throw new FormatException();
                        return BitConverter.ToSingle(buffer, 0);
                    }
                case DEVPROP_TYPE.DOUBLE:
                    {
                        if (length != (sizeof(double))) throw new FormatException();
                        return BitConverter.ToDouble(buffer, 0);
                    }
                // Reads the 16-byte native DECIMAL layout: a reserved 16-bit word, the scale byte,
                // the sign byte (0x80 means negative), the high 32 bits, then the low 64 bits
                // as lo and mid.
                case DEVPROP_TYPE.DECIMAL:
                    {
                        // The 16-byte check keeps the reads at offsets 4, 8 and 12 and the flag
                        // bytes at 2 and 3 inside the data.
                        if (length != 16) throw new FormatException();
                        return new decimal(
                            BitConverter.ToInt32(buffer, 8),
                            BitConverter.ToInt32(buffer, 12),
                            BitConverter.ToInt32(buffer, 4),
                            (buffer[3] == 0x80),
                            buffer[2]);
                    }
                // A currency value is a 64-bit integer scaled by 10,000. For example, a raw value
                // of 123450 becomes 12.345m. The cast to decimal before dividing keeps the four
                // fractional digits.
                case DEVPROP_TYPE.CURRENCY:
                    {
                        if (length != (sizeof(long))) throw new FormatException();
                        return (decimal)BitConverter.ToInt64(buffer, 0) / 10000L;
                    }
                case DEVPROP_TYPE.DATE:
                    {
                        // A date is an 8-byte OLE Automation double counting days, with the
                        // fraction as time of day. DateTime.FromOADate throws ArgumentException
                        // for values outside its range.
                        if (length != (sizeof(double))) throw new FormatException();
                        var date = BitConverter.ToDouble(buffer, 0);
                        return DateTime.FromOADate(date);
                    }
                case DEVPROP_TYPE.FILETIME:
                    {
                        // The 8 bytes are split into the low 32 bits at offset 0 and the high 32
                        // bits at offset 4, which is the FILETIME field order. The result is the
                        // struct itself, not a DateTime.
                        if (length != (sizeof(long))) throw new FormatException();
                        return new System.Runtime.InteropServices.ComTypes.FILETIME
                        {
                            dwLowDateTime = BitConverter.ToInt32(buffer, 0),
                            dwHighDateTime = BitConverter.ToInt32(buffer, 4)
                        };
                    }
                case DEVPROP_TYPE.BOOLEAN:
                    {
                        // sizeof(bool) is 1 in C#, so exactly one byte is expected.
                        // BitConverter.ToBoolean returns true for any nonzero byte.
                        if (length != (sizeof(bool))) throw new FormatException();
                        return BitConverter.ToBoolean(buffer, 0);
                    }
                case DEVPROP_TYPE.STRING:
                    {
                        // No length check is made. Zero bytes give an empty string, and the
                        // terminating NUL characters are trimmed off the end.
                        return Encoding.Unicode.GetString(buffer, 0, length).TrimEnd('\0');
                    }
                case DEVPROP_TYPE.BINARY:
                    {
                        // Only length bytes are copied, so the caller gets an array exactly as
                        // long as the property and not the whole read buffer.
                        byte[] buff = new byte[length];
                        Buffer.BlockCopy(buffer, 0, buff, 0, length);
                        return buff;
                    }
                case DEVPROP_TYPE.STRING_LIST:
                    {
                        // A list of NUL-separated strings ending in extra NULs. Trailing NULs are
                        // trimmed before splitting, so "A\0B\0\0" gives ["A", "B"]. A list holding
                        // only its terminator trims to "" and splits into one empty string.
                        return Encoding.Unicode.GetString(buffer, 0, length).TrimEnd('\0').Split('\0');
                    }
                case DEVPROP_TYPE.SECURITY_DESCRIPTOR:
                    {
                        // Binary security descriptor bytes, copied to an exactly sized array just
                        // as in the BINARY case.
                        byte[] newBuff = new byte[length];
                        Buffer.BlockCopy(buffer, 0, newBuff, 0, length);
                        return newBuff;
                    }
                case DEVPROP_TYPE.SECURITY_DESCRIPTOR_STRING:
                    {
                        // The string form of the descriptor is decoded the same way as STRING.
                        return Encoding.Unicode.GetString(buffer, 0, length).TrimEnd('\0');
                    }
                // Expects 20 bytes: a 16-byte GUID followed by a 32-bit id read from offset 16.
                case DEVPROP_TYPE.DEVPROPKEY:
                    {
                        // The length must be 20, the GUID plus the 4-byte id. The GUID bytes are
                        // copied out separately for the same reason as in the GUID case.
                        if (length != 20) throw new FormatException();
                        byte[] newGuid = new byte[16];
                        Buffer.BlockCopy(buffer, 0, newGuid, 0, 16);
                        return new DEVPROPKEY
                        {
                            FormatId = new Guid(newGuid),
                            PropertyId = BitConverter.ToUInt32(buffer, 16)
                        };
                    }
                // A 32-bit value is read. It is stored in PropertyId of an otherwise empty
                // DEVPROPKEY.
                case DEVPROP_TYPE.DEVPROPTYPE:
                    {
                        if (length != (sizeof(uint))) throw new FormatException();
                        return new DEVPROPKEY
                        {
                            PropertyId = BitConverter.ToUInt32(buffer, 0)
                        };
                    }
                case DEVPROP_TYPE.ERROR:
                    {
                        // ERROR and NTSTATUS codes are both returned as plain 4-byte signed
                        // integers, without mapping them to exceptions or messages.
                        if (length != sizeof(int)) throw new FormatException();
                        return BitConverter.ToInt32(buffer, 0);
                    }
                case DEVPROP_TYPE.NTSTATUS:
                    {
                        if (length != sizeof(int)) throw new FormatException();
                        return BitConverter.ToInt32(buffer, 0);
                    }
                default:
                    {
                        // Any type tag without a case above ends up here.
                        throw new ArgumentOutOfRangeException("propertyType");
                    }
            }
        }

        /// <summary>
        /// Reads one property of a device interface by enum key. It turns the key into its native
        /// pair, reads the raw bytes with the overload that takes a DEVPROPKEY, and converts them
        /// with CastDEVPROP_TYPE. A failed read gives false and a null value. A successful read
        /// whose bytes don't fit the type still throws from CastDEVPROP_TYPE instead of returning
        /// false.
        /// </summary>
        internal static bool TryGetDeviceInterfaceProperty(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, DEVPKEY key, out object value)
        {
            bool result;

            DEVPROPKEY propertyKey = GetDEVPROPKEY(key);
            DEVPROP_TYPE propertyType;
            byte[] buffer;
            int length;

            if (TryGetDeviceInterfaceProperty(deviceInfoSet, ref deviceInterfaceData, ref propertyKey, out propertyType, out buffer, out length))
            {
                value = CastDEVPROP_TYPE(propertyType, buffer, length);
                result = true;
            }
            else
            {
                value = null;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// index is set to 0 first because it is passed by ref to the native call and must be
        /// definitely assigned. On failure the caller sees whatever value the call left there.
        /// </summary>
        internal static bool TryGetSetupClassMiniIconIndex(Guid setupClassGuid, out Int32 index)
        {
            index = 0;
            return SetupAPI.SetupDiGetClassBitmapIndex(ref setupClassGuid, ref index);
        }

        /// <summary>
        /// The class name is read into a 32-character StringBuilder, and that same 32 is the size
        /// passed to the native call. Success is reported as a non-null result, which is the
        /// builder's text only when the call returns true.
        /// </summary>
        internal static bool TryGetSetupClassName(Guid classGuid, out string result)
        {
            StringBuilder buffer = new StringBuilder(32);
            int length;
            result = SetupAPI.SetupDiClassNameFromGuid(ref classGuid, buffer, 32, out length) ? buffer.ToString() : null;

            return (result != null);
        }

        /// <summary>
        /// Same pattern as TryGetSetupClassName, but with a BUFFER_SIZE-character buffer for the
        /// description.
        /// </summary>
        internal static bool TryGetSetupClassDescription(Guid classGuid, out string result)
        {
            StringBuilder buffer = new StringBuilder(BUFFER_SIZE);
            int length;
            result = SetupAPI.SetupDiGetClassDescription(ref classGuid, buffer, BUFFER_SIZE, out length) ? buffer.ToString() : null;

            return (result != null);
        }

        /// <summary>
        /// Thin pass-through to SetupDiChangeState for the given device. The return value is the
        /// native call's success flag.
        /// </summary>
        internal static bool TryChangeState(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData)
        {
            return SetupAPI.SetupDiChangeState(deviceInfoSet, ref deviceInfoData);
        }

        /// <summary>
        /// Reads one device property as raw bytes into a fresh BUFFER_SIZE-byte buffer.
        /// propertyType starts at EMPTY because it is passed by ref. requiredSize gets the byte
        /// count the native call reports, and CastDEVPROP_TYPE later uses it as the data length. On
        /// failure buffer is set to null, and the return value is simply whether buffer survived.
        /// </summary>
        private static bool TryGetDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref DEVPROPKEY propkey, out DEVPROP_TYPE propertyType, out byte[] buffer, out int requiredSize)
        {
            propertyType = DEVPROP_TYPE.EMPTY;
            buffer = new byte[BUFFER_SIZE];

            if (!SetupAPI.SetupDiGetDeviceProperty(deviceInfoSet, ref deviceInfoData, ref propkey, ref propertyType, buffer, buffer.Length, out requiredSize, 0))
            {
                buffer = null;
            }

            return buffer != null;
        }

        /// <summary>
        /// Device counterpart of the DEVPKEY overload of TryGetDeviceInterfaceProperty, with the
        /// same flow: GetDEVPROPKEY, then the raw read above, then CastDEVPROP_TYPE. Format errors
        /// still throw.
        /// </summary>
        internal static bool TryGetDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DEVPKEY key, out object value)
        {
            bool result;

            DEVPROPKEY propkey = GetDEVPROPKEY(key);
            DEVPROP_TYPE propertyType;
            byte[] buffer;
            int length;

            if (TryGetDeviceProperty(deviceInfoSet, ref deviceInfoData, ref propkey, out propertyType, out buffer, out length))
            {
                value = CastDEVPROP_TYPE(propertyType, buffer, length);
                result = true;
            }
            else
            {
                value = null;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Raw-byte read of a device-interface property, working like the private
        /// TryGetDeviceProperty overload. It is internal, so callers may also use it with a
        /// DEVPROPKEY they build themselves.
        /// </summary>
        internal static bool TryGetDeviceInterfaceProperty(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref DEVPROPKEY propertyKey, out DEVPROP_TYPE propertyType, out byte[] buffer, out int requiredSize)
        {
            propertyType = DEVPROP_TYPE.EMPTY;
            buffer = new byte[BUFFER_SIZE];
            if (!SetupAPI.SetupDiGetDeviceInterfaceProperty(deviceInfoSet, ref deviceInterfaceData, ref propertyKey, ref propertyType, buffer, buffer.Length, out requiredSize, 0))
            {
                buffer = null;
            }

            return buffer != null;
        }

        /// <summary>
        /// Raw-byte read of a setup-class property selected by class GUID. classType is passed
        /// through to choose the native class property scope. As with the other raw reads, failure
        /// nulls the buffer and returns false.
        /// </summary>
        internal static bool TryGetSetupClassProperty(Guid classGuid, ref DEVPROPKEY propertyKey, DICLASSPROP classType, out DEVPROP_TYPE propertyType, out byte[] buffer, out int requiredSize)
        {

            propertyType = DEVPROP_TYPE.EMPTY;
            buffer = new byte[BUFFER_SIZE];
            if (!SetupAPI.SetupDiGetClassProperty(ref classGuid, ref propertyKey, ref propertyType, buffer, buffer.Length, out requiredSize, classType))
            {
                buffer = null;
            }

            return buffer != null;
        }

        /// <summary>
        /// Fetches the device at memberIndex in the set. Size must be set to the marshalled struct
        /// size before the call, because the native enumerator checks it. Indexes start at 0, and
        /// the call returns false once memberIndex is past the last device.
        /// </summary>
        internal static bool TryGetDeviceInfoData(SafeHandle deviceInfoSet, uint memberIndex, out SP_DEVINFO_DATA deviceInfoData)
        {
            deviceInfoData = new SP_DEVINFO_DATA();
            deviceInfoData.Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
            return SetupAPI.SetupDiEnumDeviceInfo(deviceInfoSet, memberIndex, ref deviceInfoData);
        }

        /// <summary>
        /// Enumerates one driver of the given SPDIT list for a device. Size is set first for the
        /// same reason as in TryGetDeviceInfoData.
        /// </summary>
        internal static bool TryGetDriverInfo(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, SPDIT driverType, uint memberIndex, out SP_DRVINFO_DATA driverInfoData)
        {
            driverInfoData = new SP_DRVINFO_DATA { Size = Marshal.SizeOf(typeof(SP_DRVINFO_DATA)) };
            return SetupAPI.SetupDiEnumDriverInfo(deviceInfoSet, ref deviceInfoData, driverType, memberIndex, ref driverInfoData);
        }

        /// <summary>
        /// Gets driver detail for a driver belonging to a specific device. The buffer size passed
        /// equals the managed struct's size, so the detail must fit in that struct. requiredSize is
        /// received but not returned.
        /// </summary>
        internal static bool TryGetDriverInfoDetail(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
        {
            driverInfoDetail = new SP_DRVINFO_DETAIL_DATA { Size = Marshal.SizeOf(typeof(SP_DRVINFO_DETAIL_DATA)) };
            int requiredSize;

            return SetupAPI.SetupDiGetDriverInfoDetail(deviceInfoSet, ref deviceInfoData, ref driverInfo, ref driverInfoDetail, driverInfoDetail.Size, out requiredSize);
        }

        /// <summary>
        /// Same as the overload above, but passes IntPtr.Zero for the device, so the driver is
        /// looked up in the set-wide driver list and not in a device's list.
        /// </summary>
        internal static bool TryGetDriverInfoDetail(SafeHandle deviceInfoSet, ref SP_DRVINFO_DATA driverInfo, out SP_DRVINFO_DETAIL_DATA driverInfoDetail)
        {
            driverInfoDetail = new SP_DRVINFO_DETAIL_DATA { Size = Marshal.SizeOf(typeof(SP_DRVINFO_DETAIL_DATA)) };
            int requiredSize;

            return SetupAPI.SetupDiGetDriverInfoDetail(deviceInfoSet, IntPtr.Zero, ref driverInfo, ref driverInfoDetail, driverInfoDetail.Size, out requiredSize);
        }

        /// <summary>
        /// Enumerates interfaces of the given class across the whole set. IntPtr.Zero means no
        /// single device, and memberIndex counts across all matching interfaces.
        /// </summary>
        internal static bool TryGetDeviceInterface(SafeHandle deviceInfoSet, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
        {
            deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA { Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)) };

            return SetupAPI.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref interfaceClassGuid, memberIndex, ref deviceInterfaceData);
        }

        /// <summary>
        /// Enumerates interfaces of the given class that belong to one device only. memberIndex
        /// counts only that device's interfaces.
        /// </summary>
        internal static bool TryGetDeviceInterface(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
        {
            deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA { Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA)) };

            return SetupAPI.SetupDiEnumDeviceInterfaces(deviceInfoSet, ref deviceInfoData, ref interfaceClassGuid, memberIndex, ref deviceInterfaceData);
        }

        internal static bool TryGetDeviceInterfaceAndDetail(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
        {
            // The detail output is given a default value first because the && below may skip the
            // call that assigns it, and C# requires out parameters to be assigned on every path.
            deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);

            return
                TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, memberIndex, out deviceInterfaceData) &&
                TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
        }

        /// <summary>
        /// memberIndex selects the device and not the interface. The interface index is fixed at 0,
        /// so only the first interface of the requested class on that device is returned. The
        /// outputs are given defaults first because a failed earlier step skips the later calls.
        /// </summary>
        internal static bool TryGetDeviceInfoAndInterfaceAndDetail(SafeHandle deviceInfoSet, Guid interfaceClassGuid, uint memberIndex, out SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
        {
            deviceInterfaceData = default(SP_DEVICE_INTERFACE_DATA);
            deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);

            return
                TryGetDeviceInfoData(deviceInfoSet, memberIndex, out deviceInfoData) &&
                TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, 0, out deviceInterfaceData) &&
                TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
        }

        /// <summary>
        /// Like TryGetDeviceInterfaceAndDetail above, but for a device the caller already holds,
        /// and always for interface index 0.
        /// </summary>
        internal static bool TryGetDeviceInterfaceAndDetail(SafeHandle deviceInfoSet, Guid interfaceClassGuid, ref SP_DEVINFO_DATA deviceInfoData, out SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData)
        {
            deviceInterfaceDetailData = default(SP_DEVICE_INTERFACE_DETAIL_DATA);

            return
                TryGetDeviceInterface(deviceInfoSet, ref deviceInfoData, interfaceClassGuid, 0, out deviceInterfaceData) &&
                TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out deviceInterfaceDetailData);
        }

        /// <summary>
        /// The Size field must describe the native fixed header, not the managed struct. That
        /// header is a 4-byte size field plus one character, giving 4 + char size on 32-bit and 8
        /// on 64-bit after alignment padding. The buffer size passed separately is the full managed
        /// struct size, which is the room the DevicePath gets.
        /// </summary>
        internal static bool TryGetDeviceInterfaceDetail(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out SP_DEVICE_INTERFACE_DETAIL_DATA result)
        {
            result = new SP_DEVICE_INTERFACE_DETAIL_DATA { Size = (IntPtr.Size == 4) ? 4 + Marshal.SystemDefaultCharSize : 8 };

            int size;

            return SetupAPI.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref result, Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DETAIL_DATA)), out size, IntPtr.Zero);
        }

        /// <summary>
        /// Returns true only when the detail call succeeds and its DevicePath is non-empty. In
        /// every other case result stays null.
        /// </summary>
        internal static bool TryGetDevicePath(SafeHandle deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out string result)
        {
            result = null;

            SP_DEVICE_INTERFACE_DETAIL_DATA interfaceData;
            if (TryGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, out interfaceData) && (!string.IsNullOrEmpty(interfaceData.DevicePath)))
            {
                result = interfaceData.DevicePath;
            }

            return result != null;
        }

        /// <summary>
        /// Looks up the element of type TDeviceInterfaceElement for a device-interface broadcast.
        /// It enumerates a new set filtered by the broadcast's class GUID and picks the first
        /// element whose DevicePath equals the broadcast Name, ignoring case. Non-matching elements
        /// are disposed as the loop passes them. The matched element is not disposed, so the caller
        /// owns it. The set itself is disposed when the using block ends.
        /// </summary>
        internal static bool TryGetDeviceInterfaceElement<TDeviceInterfaceElement>(ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface, out TDeviceInterfaceElement result)
            where TDeviceInterfaceElement : DeviceInterfaceElement
        {
            result = default(TDeviceInterfaceElement);

            using (DeviceInfoSet<TDeviceInterfaceElement> set = new DeviceInfoSet<TDeviceInterfaceElement>(new DeviceInfoSetFilter(devBroadcastDeviceInterface.ClassGuid)))
            {
                foreach (TDeviceInterfaceElement element in set)
                {
                    if (string.Equals(element.DevicePath, devBroadcastDeviceInterface.Name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        result = element;
                        break;
                    }

                    // Reached only for a non-match, because a match breaks out before this line.
                    element.Dispose();
                }
            }

            return result != null;
        }

        /// <summary>
        /// devInfo arrives by value and is passed by ref to TryGetDriverInfo, so any change the
        /// native call makes to it stays in this local copy.
        /// </summary>
        internal static bool TryGetDriverInfoData(SafeHandle deviceInfoSet, SP_DEVINFO_DATA devInfo, SPDIT driverType, uint deviceIndex, out SP_DRVINFO_DATA result)
        {
            return TryGetDriverInfo(deviceInfoSet, ref devInfo, driverType, deviceIndex, out result);
        }
    }
}
