using System;
using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Each property parses its string into a new Guid on every read, so callers that compare in a
    /// loop may want to read the value once and keep it. The values are the standard Windows device
    /// setup class identifiers. Guid parsing ignores letter case, so the mixed upper and lower case
    /// strings below still compare equal to the same identifiers from other sources.
    /// </summary>
    public static class SystemSetupClasses
    {
        /// <summary>
        /// Device setup class for 1394 host bus controllers installed on a Windows PC.
        /// </summary>
        public static Guid GUID_DEVCLASS_1394 { get { return new Guid("6bdd1fc1-810f-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for 1394 host bus controllers that provide debugging functionality for remote Windows PCs.
        /// </summary>
        public static Guid GUID_DEVCLASS_1394DEBUG { get { return new Guid("66f250d6-7801-4a64-b139-eea80a450b24"); } }

        /// <summary>
        /// Device setup class for AVC devices installed on a Windows PC.
        /// </summary>
        public static Guid GUID_DEVCLASS_61883 { get { return new Guid("7ebefbc0-3200-11d2-b4c2-00a0c9697d07"); } }

        /// <summary>
        /// Device setup class for adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_ADAPTER { get { return new Guid("4d36e964-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for systems that use the legacy Advanced Power Management (APM) method for power management.
        /// </summary>
        public static Guid GUID_DEVCLASS_APMSUPPORT { get { return new Guid("d45b1c18-c8fa-11d1-9f77-0000f805f530"); } }

        /// <summary>
        /// Device setup class for Audio/Video capture devices installed on a Windows PC.
        /// </summary>
        public static Guid GUID_DEVCLASS_AVC { get { return new Guid("c06ff265-ae09-48f0-812c-16753d7cba83"); } }

        /// <summary>
        /// Device setup class for battery drivers.
        /// </summary>
        public static Guid GUID_DEVCLASS_BATTERY { get { return new Guid("72631e54-78a4-11d0-bcf7-00aa00b7b32a"); } }

        /// <summary>
        /// Device setup class for biometric devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_BIOMETRIC { get { return new Guid("53d29ef7-377c-4d14-864b-eb3a85769359"); } }

        /// <summary>
        /// Device setup class for Bluetooth peripheral devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_BLUETOOTH { get { return new Guid("e0cbf06c-cd8b-4647-bb8a-263b43f0f974"); } }

        /// <summary>
        /// Device setup class for CD-ROM drives.
        /// </summary>
        public static Guid GUID_DEVCLASS_CDROM { get { return new Guid("4d36e965-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for device info lists of computers.
        /// </summary>
        public static Guid GUID_DEVCLASS_COMPUTER { get { return new Guid("4d36e966-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for video decoder cards.
        /// </summary>
        public static Guid GUID_DEVCLASS_DECODER { get { return new Guid("6bdd1fc2-810f-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for disk drives.
        /// </summary>
        public static Guid GUID_DEVCLASS_DISKDRIVE { get { return new Guid("4d36e967-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for display adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_DISPLAY { get { return new Guid("4d36e968-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for components of the operating system that enable peripheral devices to coordinate their power use so that non-IEEE 1284 protocol data can be transferred along the physical link of an IEEE 1284 cable.
        /// </summary>
        public static Guid GUID_DEVCLASS_DOT4 { get { return new Guid("48721b56-6795-11d2-b1a8-0080c72e74a2"); } }

        /// <summary>
        /// Device setup class that enables peripheral devices to coordinate their power use so that non-IEEE 1284 protocol data can be transferred to a print device across the physical link of an IEEE 1284 cable.
        /// </summary>
        public static Guid GUID_DEVCLASS_DOT4PRINT { get { return new Guid("49ce6ac8-6f86-11d2-b1e5-0080c72e74a2"); } }

        /// <summary>
        /// Device setup class for the IEEE 1394 bus enumerator.
        /// </summary>
        public static Guid GUID_DEVCLASS_ENUM1394 { get { return new Guid("c459df55-db08-11d1-b009-00a0c9081ff6"); } }

        /// <summary>
        /// Device setup class for floppy disk controllers.
        /// </summary>
        public static Guid GUID_DEVCLASS_FDC { get { return new Guid("4d36e969-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for floppy disk drives.
        /// </summary>
        public static Guid GUID_DEVCLASS_FLOPPYDISK { get { return new Guid("4d36e980-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        ///  File system filter device that monitors and logs I/O on files and directories.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_ACTIVITYMONITOR { get { return new Guid("b86dff51-a31e-4bac-b3cf-e8cfe75c9fc2"); } }

        /// <summary>
        /// File system filter device that scans for viruses, and cleans potentially damaged data.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_ANTIVIRUS { get { return new Guid("b1d1a169-c54f-4379-81db-bee7d88d7454"); } }

        /// <summary>
        /// File system filter device that manages namespace independent metadata. Cluster File System device class.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_CFSMETADATASERVER { get { return new Guid("cdcf0939-b75b-4630-bf76-80f7ba655884"); } }

        /// <summary>
        /// File system filter device that compress file data.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_COMPRESSION { get { return new Guid("f3586baf-b5aa-49b5-8d6c-0569284c639f"); } }

        /// <summary>
        /// File system filter device that screens file content.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_CONTENTSCREENER { get { return new Guid("3e3f0674-c83c-4558-bb26-9820e1eba5c5"); } }

        /// <summary>
        /// File system filter device that replicates (mirroring) the contents of selected files and directories.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_CONTINUOUSBACKUP { get { return new Guid("71aa14f8-6fad-4622-ad77-92bb9d7e6947"); } }

        /// <summary>
        /// File system filter device that provides copy protection.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_COPYPROTECTION { get { return new Guid("89786ff1-9c12-402f-9c9e-17753c7f4375"); } }

        /// <summary>
        /// File system filter device that encrypts or decrypts file data.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_ENCRYPTION { get { return new Guid("a0a701c0-a511-42ff-aa6c-06dc0395576f"); } }

        /// <summary>
        /// File system filter device that provides hierarchical storage management.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_HSM { get { return new Guid("d546500a-2aeb-45f6-9482-f4b1799c3177"); } }

        /// <summary>
        /// File system filter device loaded at a high altitude to oversee other file system filter devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_INFRASTRUCTURE { get { return new Guid("e55fa6f9-128c-4d04-abab-630c74b1453a"); } }

        /// <summary>
        /// File system filter device that manages file staging for open file backup such as snapshots.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_OPENFILEBACKUP { get { return new Guid("f8ecafa6-66d1-41a5-899b-66585d7216b7"); } }

        /// <summary>
        /// File system filter device that enforces physical disk quotas.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_PHYSICALQUOTAMANAGEMENT { get { return new Guid("6a0a8e78-bba6-4fc4-a709-1e33cd09d67e"); } }

        /// <summary>
        /// File system filter device that provides quota management.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_QUOTAMANAGEMENT { get { return new Guid("8503c911-a6c7-4919-8f79-5028f5866b0c"); } }

        /// <summary>
        /// File system filter device that replicates (mirroring) the contents of selected files and directories and distributed file systems.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_REPLICATION { get { return new Guid("48d3ebc4-4cf8-48ff-b869-9c68ad42eb9f"); } }

        /// <summary>
        /// File system filter device that provides anti-tampering protection.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_SECURITYENHANCER { get { return new Guid("d02bc3da-0c8e-4945-9bd5-f1883c226c8c"); } }

        /// <summary>
        /// File system filter device loaded at a low altitude to exclude other file system filter devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_SYSTEM { get { return new Guid("5d1b9aaa-01e2-46af-849f-272b3f324c46"); } }

        /// <summary>
        /// File system filter device that captures file system shadow copies.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_SYSTEMRECOVERY { get { return new Guid("2db15374-706e-4131-a0c7-d7c78eb0289a"); } }

        /// <summary>
        /// File system filter device that enables the recovery of deleted files.
        /// </summary>
        public static Guid GUID_DEVCLASS_FSFILTER_UNDELETE { get { return new Guid("fe8f1572-c67a-48c0-bbac-0b5c6d66cafb"); } }

        /// <summary>
        /// Device setup class for Global Positioning System (GPS) receivers.
        /// </summary>
        public static Guid GUID_DEVCLASS_GPS { get { return new Guid("6bdd1fc3-810f-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for ATA/ATAPI controllers.
        /// </summary>
        public static Guid GUID_DEVCLASS_HDC { get { return new Guid("4d36e96a-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for human input devices (HID).
        /// </summary>
        public static Guid GUID_DEVCLASS_HIDCLASS { get { return new Guid("745a17a0-74d3-11d0-b6fe-00a0c90f57da"); } }

        /// <summary>
        /// Device setup class for still image capture devices, such as digital cameras.
        /// </summary>
        public static Guid GUID_DEVCLASS_IMAGE { get { return new Guid("6bdd1fc6-810f-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for InfiniBand network adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_INFINIBAND { get { return new Guid("30ef7132-d858-4a0c-ac24-b9028a5cca3f"); } }

        /// <summary>
        /// Device setup class for IrDA network adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_INFRARED { get { return new Guid("6bdd1fc5-810f-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for keyboard devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_KEYBOARD { get { return new Guid("4d36e96b-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for Plug and Play drivers, such as a bus driver or an event filter, for which no other specific device setup class is defined.
        /// This class has no associated class installer.
        /// </summary>
        public static Guid GUID_DEVCLASS_LEGACYDRIVER { get { return new Guid("8ecc055d-047f-11d1-a537-0000f8753ed1"); } }

        /// <summary>
        /// Device setup class for a class of generic MediaClass devices that are not exposed by a physical bus.
        /// </summary>
        public static Guid GUID_DEVCLASS_MEDIA { get { return new Guid("4d36e96c-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for media changer devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_MEDIUM_CHANGER { get { return new Guid("ce5939ae-ebde-11d0-b181-0000f8753ec4"); } }

        /// <summary>
        /// Device setup class for modems that support the telephony service provider (TAPI) interface.
        /// </summary>
        public static Guid GUID_DEVCLASS_MODEM { get { return new Guid("4d36e96d-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for monitors.
        /// </summary>
        public static Guid GUID_DEVCLASS_MONITOR { get { return new Guid("4d36e96e-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for mouse devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_MOUSE { get { return new Guid("4d36e96f-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for memory technology driver (MTD) devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_MTD { get { return new Guid("4d36e970-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for multifunction adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_MULTIFUNCTION { get { return new Guid("4d36e971-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for multiple-port serial adapters such as an intelligent serial adapter that has a single interrupt. This device class has no associated class installer.
        /// </summary>
        public static Guid GUID_DEVCLASS_MULTIPORTSERIAL { get { return new Guid("50906cb8-ba12-11d1-bf5d-0000f805f530"); } }

        /// <summary>
        /// Device setup class for network adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_NET { get { return new Guid("4d36e972-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for network clients.
        /// </summary>
        public static Guid GUID_DEVCLASS_NETCLIENT { get { return new Guid("4d36e973-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for network services.
        /// </summary>
        public static Guid GUID_DEVCLASS_NETSERVICE { get { return new Guid("4d36e974-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for network transports.
        /// </summary>
        public static Guid GUID_DEVCLASS_NETTRANS { get { return new Guid("4d36e975-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for device information elements that represent devices that do not have drivers installed. This device class has no associated installer or icon.
        /// </summary>
        public static Guid GUID_DEVCLASS_NODRIVER { get { return new Guid("4d36e976-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for PC Card devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_PCMCIA { get { return new Guid("4d36e977-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for print devices that are installed by Plug and Play. This device class has no associated installer.
        /// </summary>
        public static Guid GUID_DEVCLASS_PNPPRINTERS { get { return new Guid("4658ee7e-f050-11d1-b6bd-00c04fa372a7"); } }

        /// <summary>
        /// Device setup class for parallel and serial ports.
        /// </summary>
        public static Guid GUID_DEVCLASS_PORTS { get { return new Guid("4d36e978-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for printers.
        /// </summary>
        public static Guid GUID_DEVCLASS_PRINTER { get { return new Guid("4d36e979-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for printer upgrades, such as font cartridges.
        /// </summary>
        public static Guid GUID_DEVCLASS_PRINTERUPGRADE { get { return new Guid("4d36e97a-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for processors.
        /// </summary>
        public static Guid GUID_DEVCLASS_PROCESSOR { get { return new Guid("50127dc3-0f36-415e-a6cc-4cb3be910b65"); } }

        /// <summary>
        /// Device setup class for systems that use serial bus protocol 2 (SBP-2) devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_SBP2 { get { return new Guid("d48179be-ec20-11d1-b6b8-00c04fa372a7"); } }

        /// <summary>
        /// Device setup class for SCSI adapters.
        /// </summary>
        public static Guid GUID_DEVCLASS_SCSIADAPTER { get { return new Guid("4d36e97b-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for hardware-assisted security processors.
        /// </summary>
        public static Guid GUID_DEVCLASS_SECURITYACCELERATOR { get { return new Guid("268c95a1-edfe-11d3-95c3-0010dc4050a5"); } }

        /// <summary>
        /// Device setup class for Sensor devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_SENSOR { get { return new Guid("5175d334-c371-4806-b3ba-71fd53c9258d"); } }

        /// <summary>
        /// Device setup class for SideShow devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_SIDESHOW { get { return new Guid("997B5D8D-C442-4F2E-BAF3-9C8E671E9E21"); } }

        /// <summary>
        /// Device setup class for devices that implement Personal Computer/Smart Card (PC/SC) and Personal Computer/Transaction (PC/T) for low bandwidth devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_SMARTCARDREADER { get { return new Guid("50dd5230-ba8a-11d1-bf5d-0000f805f530"); } }

        /// <summary>
        /// Device setup class for waveform and MIDI audio devices, such as a sound card.
        /// </summary>
        public static Guid GUID_DEVCLASS_SOUND { get { return new Guid("4d36e97c-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for device information elements that represent devices like PCI Bridge, PIC device, Timer, and so on.
        /// </summary>
        public static Guid GUID_DEVCLASS_SYSTEM { get { return new Guid("4d36e97d-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for tape drives.
        /// </summary>
        public static Guid GUID_DEVCLASS_TAPEDRIVE { get { return new Guid("6d807884-7d21-11cf-801c-08002be10318"); } }

        /// <summary>
        /// Device setup class for device information elements that represent devices that could not be identified. 
        /// This device class has no associated class installer. However, a driver may be assigned to a device of this class if the device was identified in the past.
        /// </summary>
        public static Guid GUID_DEVCLASS_UNKNOWN { get { return new Guid("4d36e97e-e325-11ce-bfc1-08002be10318"); } }

        /// <summary>
        /// Device setup class for Universal Serial Bus (USB) host controllers.
        /// </summary>
        public static Guid GUID_DEVCLASS_USB { get { return new Guid("36FC9E60-C465-11CF-8056-444553540000"); } }

        /// <summary>
        /// Device setup class for storage volumes, such as disk partitions, RAID drives, and so on.
        /// </summary>
        public static Guid GUID_DEVCLASS_VOLUME { get { return new Guid("71a27cdd-812a-11d0-bec7-08002be2092f"); } }

        /// <summary>
        /// Device setup class for storage volume snapshots.
        /// This class has no associated class installer.
        /// </summary>
        public static Guid GUID_DEVCLASS_VOLUMESNAPSHOT { get { return new Guid("533c5b84-ec70-11d2-9505-00c04f79deaf"); } }

        /// <summary>
        /// Device setup class for Windows CE USB devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_WCEUSBS { get { return new Guid("25dbce51-6c8f-4a72-8a6d-b54c2b4fc835"); } }

        /// <summary>
        /// Device setup class for Portable devices.
        /// </summary>
        public static Guid GUID_DEVCLASS_WPD { get { return new Guid("EEC5AD98-8080-425F-922A-DABF3DE3F69A"); } }

        /// <summary>
        /// Lists the devices currently present in the given setup class, keeping only those whose
        /// element type is T. Elements of other types are dropped without error, so a T that no
        /// enumerated element implements gives an empty list rather than an exception. The filter
        /// keeps the enumeration order of the underlying set.
        /// </summary>
        public static IReadOnlyList<T> GetDevices<T>(Guid setupClassGuid) where T : IDeviceInfoElement
        {
            // DIGCF.Present asks SetupAPI for devices that are attached now, so devices that were
            // installed once but are unplugged are left out. If the result changes between two
            // calls, the cause is usually hardware being added or removed.
            return DeviceInfoSet.GetDevices(setupClassGuid, DIGCF.Present)
                .OfType<T>()
                .AsReadOnlyList();
        }

        /// <summary>
        /// Untyped form of the call above. It returns every present element of the class, whatever
        /// its concrete type, so the generic overload always returns a subset of this list for the
        /// same class and moment.
        /// </summary>
        public static IReadOnlyList<IDeviceInfoElement> GetDevices(Guid setupClassGuid)
        {
            // Uses the same Present flag as the generic overload, so both overloads agree on which
            // devices count as installed.
            return DeviceInfoSet
                .GetDevices(setupClassGuid, DIGCF.Present)
                .AsReadOnlyList();
        }

    }
}
