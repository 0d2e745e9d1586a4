using System.Runtime.CompilerServices;

namespace System.Native
{
    /// <summary>
    /// An enumeration of unmanaged DeviceIoControl codes.
    /// </summary>
    public enum IOCTL : uint
    {
        /// <summary>Retrieves configuration information for an IEEE 1394 device.</summary>
        IEEE_1394_CLASS = 0x22021Du,
        /// <summary>Turns off the enumerator test module.</summary>
        IEEE_1394_TOGGLE_ENUM_TEST_OFF = 0x220224u,
        /// <summary>Turns on the enumerator test module.</summary>
        IEEE_1394_TOGGLE_ENUM_TEST_ON = 0x220220u,
        /// <summary>Retrieves configuration information for an IEC 61883 device.</summary>
        /// <remarks>The information is returned in an IEC_COMMAND structure.</remarks>
        IEC_61883_CLASS = 0x220245u,
        /// <summary>Ends a session with an Advanced Access Content System (AACS) storage device.</summary>
        /// <remarks>This device control code is a bidirectional request.</remarks>
        AACS_END_SESSION = 0x3350CCu,
        /// <summary>Makes a request of a storage unit to generate a new value for the binding Nonce.</summary>
        AACS_GENERATE_BINDING_NONCE = 0x33D0F0u,
        /// <summary>Retrieves the certificate of the host's public key from a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The minimal data structure that should be used for response from device is AACS_CERTIFICATE_DATA.</remarks>
        AACS_GET_CERTIFICATE = 0x3350D4u,
        /// <summary>Retrieves the response (P1) from the storage unit to the host challenge (H1) data sent with AACS_SEND_CHALLENGE_KEY.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The minimal data structure that should be used for response from device is AACS_CHALLENGE_KEY_DATA.</remarks>
        AACS_GET_CHALLENGE_KEY = 0x3350D8u,
        /// <summary>Retrieves binding Nonce values from the specified storage unit.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The data pointed to by the Buffer parameter will be an AACS_READ_BINDING_NONCE_PARAMETERS structure.
        /// This parameter structure defines the action to be performed, and the type of data to be returned.
        /// The data stored in Buffer after the parameter structure is used for return of requested data.</remarks>
        AACS_READ_BINDING_NONCE = 0x3350ECu,
        /// <summary>Retrieves a Media ID from the storage unit.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The minimal data structure that should be used for response from device is AACS_MEDIA_ID_DATA.</remarks>
        AACS_READ_MEDIA_ID = 0x3350E8u,
        /// <summary>Retrieves one or more sectors of the Media Key Block media keying table from the medium in a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The data stored in Buffer will be an AACS_READ_MEDIA_KEY_BLOCK_PARAMETERS structure.
        /// All data field types must be set to 0 (256-block offset from the beginning of the media) and the TransferLength must be set to 1.
        /// There must be only one sending command described by the SRB, or this request will fail.
        /// The minimal data structure that should be used for response from device is AACS_MEDIA_KEY_BLOCK_DATA.</remarks>
        AACS_READ_MEDIA_KEY_BLOCK = 0x3350C4u,
        /// <summary>Retrieves the size necessary for the Buffer parameter for the AACS_READ_MEDIA_KEY_BLOCK request.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The pointed-to value in Buffer will contain the size required for a successful AACS_READ_MEDIA_KEY_BLOCK.
        /// The minimal data structure that should be used for response from device is AACS_READ_MEDIA_KEY_BLOCK_SIZE.</remarks>
        AACS_READ_MEDIA_KEY_BLOCK_SIZE = 0x3350C0u,
        /// <summary>Retrieves the serial number from a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>The minimal data structure that should be used for response from device is AACS_SERIAL_NUMBER_DATA.</remarks>
        AACS_READ_SERIAL_NUMBER = 0x3350E4u,
        /// <summary>Retrieves a copy of the volume id from a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>The minimal data structure that should be used for response from device is AACS_VOLUME_ID_DATA.</remarks>
        AACS_READ_VOLUME_ID = 0x3350E0u,
        /// <summary>Sends a certificate of Host's public key to a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The minimal data structure that should be used for response from device is AACS_CERTIFICATE_DATA.</remarks>
        AACS_SEND_CERTIFICATE = 0x3350D0u,
        /// <summary>Sends the host's challenge (H1) data to a storage unit that is supporting SCSI-3/mmc-3.</summary>
        /// <remarks>This device control code is a bidirectional request.
        /// The buffer passed for the return of challenge key must be a AACS_CHALLENGE_KEY_DATA structure.</remarks>
        AACS_SEND_CHALLENGE_KEY = 0x3350DCu,
        /// <summary>Starts a session with an AACS storage unit.</summary>
        /// <remarks>No buffer is used for this device control code.</remarks>
        AACS_START_SESSION = 0x3350C8u,
        /// <summary>Instructs a host controller driver to cancel all pending pipe I/O.</summary>
        ABORT_PIPE = 0x80002004u,
        /// <summary>Acquires the global lock on a system with a Windows Driver Model (WDM) driver for an Advanced Configuration and Power Interface (ACPI) BIOS.</summary>
        ACPI_ACQUIRE_GLOBAL_LOCK = 0x32C010u,
        /// <summary>Runs an asynchronous ACPI control method and returns the result in the specified ACPI_METHOD_OUTPUT_BUFFER structure.</summary>
        ACPI_ASYNC_EVAL_METHOD = 0x32C000u,
        /// <summary>Runs an asynchronous ACPI control method and returns the result in the specified ACPI_EVAL_OUTPUT_BUFFER structure.</summary>
        ACPI_ASYNC_EVAL_METHOD_EX = 0x32C01Cu,
        /// <summary>Returns the names of the child devices of a specified namespace device.</summary>
        ACPI_ENUM_CHILDREN = 0x32C020u,
        /// <summary>Runs an ACPI control method and returns the result in the specified ACPI_METHOD_OUTPUT_BUFFER structure.</summary>
        ACPI_EVAL_METHOD = 0x32C004u,
        /// <summary>Runs an ACPI control method and returns the result in the specified ACPI_EVAL_OUTPUT_BUFFER structure.</summary>
        ACPI_EVAL_METHOD_EX = 0x32C018u,
        /// <summary>Releases the global lock.</summary>
        ACPI_RELEASE_GLOBAL_LOCK = 0x32C014u,
        /// <summary>Provided for backward compatibility only. Applications should use the IP Helper API ping functions instead.</summary>
        ARP_SEND_REQUEST = 0x000067u,
        /// <summary>Communicates with the ATA minidriver for serial ATA (SATA) interface (class driver only).</summary>
        /// <remarks>This request is a bidirectional request.
        /// The data stored in Buffer may be an ATA_PASS_THROUGH_EX, ATA_PASS_THROUGH_EX_WITH_BUFFERS, or IDE_PASS_THROUGH_REGISTERS structure.</remarks>
        ATA_MINIPORT = 0x04D034u,
        /// <summary>Passes an ATA command block to the specified ATA/ATAPI device.</summary>
        /// <remarks>This request is a bidirectional request.
        /// The data stored in Buffer may be an ATA_PASS_THROUGH_EX, ATA_PASS_THROUGH_EX_WITH_BUFFERS, or IDE_PASS_THROUGH_REGISTERS structure.</remarks>
        ATA_PASS_THROUGH = 0x04D02C,
        /// <summary>Passes an ATA command block to the specified ATA/ATAPI device.</summary>
        /// <remarks>The differences between this device control code and IOCTL_ATA_PASS_THROUGH  are that the ATAPort driver maps the buffer and locks the buffer prior to execution.
        /// This request is a bidirectional request.
        /// The data stored in Buffer may be an ATA_PASS_THROUGH_EX, ATA_PASS_THROUGH_EX_WITH_BUFFERS, or IDE_PASS_THROUGH_REGISTERS structure.</remarks>
        ATA_PASS_THROUGH_DIRECT = 0x04D030,
        /// <summary>Retrieves configuration information for an AVC stream device.</summary>
        /// <remarks>The information is returned in an AVCSTRM_GET_STREAM_CONFIG structure.</remarks>
        AVCSTRM_CLASS = 0x22024Du,
        /// <summary>Resets the AV/C bus name.</summary>
        /// <remarks>This control code is obsolete.</remarks>
        AVC_BUS_RESET = 0x2A0008u,
        /// <summary>Retrieves configuration information for an AV/C device.</summary>
        /// <remarks>The information is returned in an AVC_COMMAND structure.</remarks>
        AVC_CLASS = 0x220248u,
        /// <summary>Remove AV/C virtual subunit information.</summary>
        /// <remarks>The input buffer contains an AV/C unit address short-form.
        /// The buffer must be at least 4 bytes in size.
        /// Note that if the buffer is larger than 4 bytes, the AVC stack will disregard the extra bytes.
        /// Information about formats of unit address can be found in the 1394 TA specification.</remarks>
        AVC_REMOVE_VIRTUAL_SUBUNIT_INFO = 0x2A0004u,
        /// <summary>Updates AV/C virtual subunit information.</summary>
        /// <remarks>The input buffer contains an AVC_VIRTUAL_UNIT_INFO structure.</remarks>
        AVC_UPDATE_VIRTUAL_SUBUNIT_INFO = 0x2A0000u,
        /// <summary>Allocates bandwidth on the video decoder of the Windows-based MPEG-2 video decoder for the specified stream.</summary>
        /// <remarks>This device control code fails and the video decoder continues running if no bandwidth remains on the decoder.
        /// This device control code is not supported by the ATI Rage 128 display driver.
        /// Information about how to allocate one or more streams is described in DirectX MPEG-2 Video Acceleration.</remarks>
        AVIO_ALLOCATE_STREAM = 0xFF0004u,
        /// <summary>Frees bandwidth on the decoder for the specified stream.</summary>
        AVIO_FREE_STREAM = 0xFF0008u,
        /// <summary>Modifies an allocated stream by changing its priority.</summary>
        AVIO_MODIFY_STREAM = 0xFF000Cu,
        /// <summary>IOCTL_BATTERY_QUERY_INFORMATION is sent by a battery class driver to get a battery's static information.</summary>
        /// <remarks>This IOCTL will only be called when the cached BATTERY_TAG is valid or in other words non-zero.
        /// Buffer is a BATTERY_QUERY_INFORMATION structure.</remarks>
        BATTERY_QUERY_INFORMATION = 0x294044u,
        /// <summary>The system uses this IOCTL to get a battery's dynamic status.</summary>
        /// <remarks>Buffer is a BATTERY_STATUS.</remarks>
        BATTERY_QUERY_STATUS = 0x29404Cu,
        /// <summary>The system uses this IOCTL to get a battery's currently assigned tag.</summary>
        /// <remarks>If the device is not currently assigned a tag, BATTERY_TAG_INVALID is put into Buffer.
        /// Buffer is a ULONG.</remarks>
        BATTERY_QUERY_TAG = 0x294040u,
        /// <summary>The system uses this IOCTL to set a battery's charge/discharge status.</summary>
        /// <remarks>Buffer is a BATTERY_SET_INFORMATION.</remarks>
        BATTERY_SET_INFORMATION = 0x298048u,
        /// <summary>The BEEP_SET IOCTL beeps the sound generator at a current frequency.</summary>
        /// <remarks>Buffer will contain BEEP_SET_PARAMETERS.</remarks>
        BEEP_SET = 0x010000u,
        /// <summary>Calibrates a biometric device.</summary>
        BIOMETRIC_CALIBRATE = 0x44000Cu,
        /// <summary>Captures a biometric sample from a device.</summary>
        BIOMETRIC_CAPTURE_DATA = 0x440014u,
        /// <summary>Returns the device attributes of a biometric sensor device.</summary>
        BIOMETRIC_GET_ATTRIBUTES = 0x440004u,
        /// <summary>Gets an indicator from a biometric device.</summary>
        BIOMETRIC_GET_INDICATOR = 0x440020u,
        /// <summary>Retrieves the current status of a biometric device.</summary>
        BIOMETRIC_GET_SENSOR_STATUS = 0x440010u,
        /// <summary>Gets the list of algorithms that a biometric device supports.</summary>
        BIOMETRIC_GET_SUPPORTED_ALGORITHMS = 0x44001Cu,
        /// <summary>Issues a request to reset a biometric device.</summary>
        BIOMETRIC_RESET = 0x440008u,
        /// <summary>Sets biometric indicators on a device.</summary>
        BIOMETRIC_SET_INDICATOR = 0x440024u,
        /// <summary>Updates firmware on a biometric device.</summary>
        BIOMETRIC_UPDATE_FIRMWARE = 0x440018u,
        /// <summary>The starting point for biometric vendor-defined I/O control num numbers.</summary>
        BIOMETRIC_VENDOR = 0x442000u,
        /// <summary> Ends an existing connection to a Bluetooth device. </summary>
        BTH_DISCONNECT_DEVICE = 0x41000Cu,
        /// <summary> Requests the extended inquiry response records stored in the Bluetooth adapter. </summary>
        BTH_EIR_GET_RECORDS = 0x410040u,
        /// <summary> Removes a specific extended inquiry response record previously added to the Bluetooth adapter. </summary>
        BTH_EIR_REMOVE_RECORD = 0x41004Cu,
        /// <summary> Adds an extended inquiry response record to be sent to the Bluetooth adapter for transmission. </summary>
        BTH_EIR_SUBMIT_RECORD = 0x410044u,
        /// <summary> Updates an extended inquiry response already submitted to make Bluetooth adapters aware of modified information from a remote device. </summary>
        BTH_EIR_UPDATE_RECORD = 0x410048u,
        /// <summary> Obtains authentication and connection information for a specified Bluetooth device. </summary>
        BTH_GET_DEVICE_INFO = 0x410008,
        /// <summary> Retrieves the signal strength information of a remote device. </summary>
        BTH_GET_DEVICE_RSSI = 0x410014u,
        /// <summary> Returns basic Bluetooth stack information from the local host radio. </summary>
        BTH_GET_LOCAL_INFO = 0x410000u,
        /// <summary> Retrieves local Bluetooth radio information. </summary>
        BTH_GET_RADIO_INFO = 0x410004,
        /// <summary> Allows a HCI vendor specific (OGF-0x3F) command to be sent to the local Bluetooth radio. </summary>
        BTH_HCI_VENDOR_COMMAND = 0x410050u,
        /// <summary> Queries a remote SDP server for information about a specific service attribute record or records on the SDP server, selecting the records based on a search pattern. </summary>
        BTH_SDP_ATTRIBUTE_SEARCH = 0x41020Cu,
        /// <summary> Establishes a Service Discovery Protocol (SDP) connection to an SDP server. </summary>
        BTH_SDP_CONNECT = 0x410200u,
        /// <summary> Terminates an existing SDP connection to an SDP server. </summary>
        BTH_SDP_DISCONNECT = 0x410204u,
        /// <summary> Removes service records for the service from both the SDP database and the persistent store, if one existed. </summary>
        BTH_SDP_REMOVE_RECORD = 0x410218u,
        /// <summary> Queries a remote SDP server for information about a specific service attribute record or records on the SDP server. </summary>
        BTH_SDP_SERVICE_ATTRIBUTE_SEARCH = 0x410210u,
        /// <summary> Queries a remote SDP server for a specific service. </summary>
        BTH_SDP_SERVICE_SEARCH = 0x410208u,
        /// <summary> Submits a service record to an SDP server. </summary>
        BTH_SDP_SUBMIT_RECORD = 0x410214u,
        /// <summary>
        /// The 0x4102xx Bluetooth SDP codes step by 4 because the function number sits above the
        /// two low method bits; this one is function 0x087, right after BTH_SDP_REMOVE_RECORD's
        /// 0x086.
        /// </summary>
        BTH_SDP_SUBMIT_RECORD_WITH_INFO = 0x41021Cu,
        /// <summary> Cancels a previously issued IOCTL_GPIO_WAIT_FOR_DEVICE_EVENT function. </summary>
        CANCEL_DEVICE_WAKE = 0x298008u,
        /// <summary> Cancels a previously issued IOCTL_GPIO_GET_SEND_MESSAGE function. </summary>
        CANCEL_GET_SEND_MESSAGE = 0x2B0038u,
        /// <summary> Sent in the case of a timeout. </summary>
        CANCEL_IO = 0x80002004u,
        /// <summary> Determines whether recognized media is present in the drive. </summary>
        CDROM_CHECK_VERIFY = 0x024800,
        /// <summary> Retrieves the current position on an audio CD. </summary>
        /// <remarks> This request is a bidirectional request. The data stored in Buffer pointer is a CDROM_SUB_Q_DATA_FORMAT structure. </remarks>
        CDROM_CURRENT_POSITION = 0x1u,
        /// <summary> Determines the type of compact disc inserted into the drive. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_DISK_DATA structure. </remarks>
        CDROM_DISK_TYPE = 0x020040u,
        /// <summary> Ejects a compact disc from the drive. </summary>
        CDROM_EJECT_MEDIA = 0x024808,
        /// <summary> Notifies the driver of a second-generation MPEG2-compliant drive, such as a drive that supports Sony MultiRead technology, that it should enable streaming. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_STREAMING_CONTROL structure. </remarks>
        CDROM_ENABLE_STREAMING = 0x024068,
        /// <summary> Reserves exclusive access to the CD-ROM device. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_EXCLUSIVE_ACCESS structure. </remarks>
        CDROM_EXCLUSIVE_ACCESS = 0x02C05C,
        /// <summary> Notifies the system driver that another device is installed in the system, or that a device has been removed from the system. </summary>
        CDROM_FIND_NEW_DEVICES = 0x024818,
        /// <summary> Retrieves the current feature configuration for a SCSI-3/MM-3-compliant drive. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_READ_TOC_EX structure with the Format set to use one of the following values:
        /// CDROM_CDROM_CONFIGURATION (for the entire feature configuration) or CDROM_CDROM_FEATURE (for an individual feature). </remarks>
        CDROM_GET_CONFIGURATION = 0x024058,
        /// <summary> Defines both the high and low byte values for subchannel writes.  </summary>
        CDROM_GET_CONTROL = 0x024034,
        /// <summary> Retrieves information for the specified media type, which is also specified in the DEVICE_DESCRIPTOR structure associated with DeviceObject.  </summary>
        CDROM_GET_DRIVE_GEOMETRY = 0x02404C,
        /// <summary> Retrieves information for the specified media type, which is also specified in the DEVICE_DESCRIPTOR structure associated with DeviceObject. </summary>
        CDROM_GET_DRIVE_GEOMETRY_EX = 0x024050,
        /// <summary> Returns information from the SCSI Inquiry command, if found. </summary>
        CDROM_GET_INQUIRY_DATA = 0x024064,
        /// <summary> Returns the first track and last complete track of the last session. </summary>
        CDROM_GET_LAST_SESSION = 0x024038,
        /// <summary> Retrieves the drive maximum reported speed as well as the current speed as a MMC-2 drive. </summary>
        CDROM_GET_PERFORMANCE = 0x024070,
        /// <summary> Locates and returns the audio volume control settings, if supported by the device. </summary>
        CDROM_GET_VOLUME = 0x024014,
        /// <summary> Requests that the driver initiate an MMC LOAD command to the device. </summary>
        CDROM_LOAD_MEDIA = 0x02480C,
        /// <summary> CDROM_MEDIA_CATALOG = 2  </summary>
        CDROM_MEDIA_CATALOG = 0x2,
        /// <summary> Locks or unlocks the drive door to prevent or allow changing the compact disc. </summary>
        /// <remarks> The data stored in Buffer pointer is a PREVENT_MEDIA_REMOVAL structure. </remarks>
        CDROM_MEDIA_REMOVAL = 0x024804,
        /// <summary>
        /// This has the same value as CDROM_SIMBAD (0x2400C). Two enum names with one value compare
        /// equal, Enum.GetName or ToString may return either name, and a switch cannot use both as
        /// case labels.
        /// </summary>
        CDROM_PAUSE_AUDIO = 0x2400C,
        /// <summary> Instructs an audio CD to play from a specified position and continue playing until finished or stopped. </summary>
        /// <remarks> No data is required. The function fails if the current media does not support audio play.  </remarks>
        CDROM_PLAY_AUDIO_MSF = 0x024018,
        /// <summary> Retrieves raw data directly from the device without performing any destructive data processing. </summary>
        /// <remarks> the data stored in Buffer pointer is a RAW_READ_INFO structure. </remarks>
        CDROM_RAW_READ = 0x02403E,
        /// <summary> Returns the audio position in subchannel format to the buffer. </summary>
        CDROM_READ_Q_CHANNEL = 0x02402C,
        /// <summary> Requests the driver to return the Table Of Contents (TOC) to the buffer. </summary>
        CDROM_READ_TOC = 0x024000,
        /// <summary> Retrieves information about the Table of Contents (TOC) for an audio CD or a SCSI device that is currently formatted as a CD. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_TOC_EX_SESSION_INFO or CDROM_TOC_EX_PMA_DATA structure, depending on which level and format are requested. </remarks>
        CDROM_READ_TOC_EX = 0x024054,
        /// <summary> Releases a previously reserved device. </summary>
        CDROM_RELEASE = 0x024814,
        /// <summary> Reserves a device when the device has been previously formatted for some type of mass storage using the Audio CD-ROM data format. </summary>
        CDROM_RESERVE = 0x024810,
        /// <summary> The CDROM_RESUME_AUDIO instructs the CD-ROM driver to resume playing an audio CD that has been paused. </summary>
        CDROM_RESUME_AUDIO = 0x24010,
        /// <summary> Asks the CD-ROM how long it takes to reach the desired position. </summary>
        /// <remarks> No data is needed but the function fails if the current media does not support audio play. </remarks>
        CDROM_SEEK_AUDIO_MSF = 0x24004,
        /// <summary> Reports a burn session's PowerRecovery OPC operation status from the MODE SELECT Disc Write Parameters mode page. </summary>
        /// <remarks> The data stored in Buffer pointer is a CDROM_SEND_OPC_INFORMATION structure. </remarks>
        CDROM_SEND_OPC_INFORMATION = 0x02C06C,
        /// <summary> Requests the driver to change the CD-ROM's read speed. </summary>
        /// <remarks> he data stored in Buffer pointer is a CDROM_SET_SPEED structure. </remarks>
        CDROM_SET_SPEED = 0x024060,
        /// <summary> Locates and sets the audio volume control settings, if supported by the device. </summary>
        CDROM_SET_VOLUME = 0x024028,
        /// <summary>
        /// Shares its value with CDROM_PAUSE_AUDIO. Parsing or printing this value may show either
        /// name.
        /// </summary>
        CDROM_SIMBAD = 0x02400C,
        /// <summary>
        /// Read-access CD-ROM code: device type 0x02, access 1, function 0x002, method 0, so (0x02
        /// &lt;&lt; 16) | (1 &lt;&lt; 14) | (0x002 &lt;&lt; 2) = 0x24008.
        /// </summary>
        CDROM_STOP_AUDIO = 0x24008,
        /// <summary> Control a track subchannel. </summary>
        CDROM_SUB_Q_CHANNEL = 0x0,
        /// <summary> Returns the International Standard Recording Code (ISRC) for a particular track on an audio CD. </summary>
        CDROM_TRACK_ISRC = 0x3,
        /// <summary> Invokes the driver to recover any resources previously allocated to manage the CD-ROM device. </summary>
        CDROM_UNLOAD_DRIVER = 0x025008,
        /// <summary> Exchanges a given device's media unit with another media unit or the device's media picker. </summary>
        CHANGER_EXCHANGE_MEDIUM = 0x304020u,
        /// <summary> Retrieves the status of any number of elements contained within a changer device. </summary>
        CHANGER_GET_ELEMENT_STATUS = 0x30C014u,
        /// <summary> Retrieves the features supported by a given changer device and the number and types of elements contained within it. </summary>
        CHANGER_GET_PARAMETERS = 0x304000u,
        /// <summary> Retrieves information about a changer device. </summary>
        CHANGER_GET_PRODUCT_DATA = 0x304008u,
        /// <summary> Retrieves the current status of a changer device. </summary>
        CHANGER_GET_STATUS = 0x304004u,
        /// <summary> Updates the specified changer device's current element inventory. </summary>
        /// <remarks> This IOCTL is handled directly by class/port drivers and does not result in a storage device driver I/O request. </remarks>
        CHANGER_INITIALIZE_ELEMENT_STATUS = 0x304018u,
        /// <summary> Instructs the transport element of a changer device to move a given media unit from one element to another. </summary>
        CHANGER_MOVE_MEDIUM = 0x304024u,
        /// <summary> Retrieves all of the volume identifiers (or volume tags) for a given changer device. </summary>
        CHANGER_QUERY_VOLUME_TAGS = 0x30C02Cu,
        /// <summary> Resets, and in some cases, physically re-initializes the transport device of the specified changer. </summary>
        CHANGER_REINITIALIZE_TRANSPORT = 0x304028u,
        /// <summary> Opens or closes access to the specified element or to all elements with a specified changer device. </summary>
        CHANGER_SET_ACCESS = 0x30C010u,
        /// <summary> Directs a changer device's transport element (robotic arm) to move to another element within the same storage unit (without transporting a given media unit). </summary>
        CHANGER_SET_POSITION = 0x30401Cu,
        /// <summary> CheckVerify </summary>
        DISK_CHECK_VERIFY = 0x074800,
        /// <summary> Returns the major and minor numbers for the controller device. </summary>
        DISK_CONTROLLER_NUMBER = 0x070044,
        /// <summary> Not Implemented. </summary>
        DISK_COPY_DATA = 0x07C064,
        /// <summary> Not Implemented. </summary>
        DISK_CREATE_DISK = 0x07C058,
        /// <summary> Deletes the partition table from the fixed disk in the physical drive associated with the DeviceObject parameter. </summary>
        /// <remarks> This IOCTL is handled directly by class/port drivers and does not result in a storage device driver I/O request. </remarks>
        DISK_DELETE_DRIVE_LAYOUT = 0x07C100,
        /// <summary> Ejects the media in the physical device that corresponds to DeviceObject. </summary>
        DISK_EJECT_MEDIA = 0x074808,
        /// <summary> Causes the driver to look for new devices and new partitions on existing devices. </summary>
        DISK_FIND_NEW_DEVICES = 0x074818,
        /// <summary> Causes the attached fixed or zoned media direct access device to do a low level format (IOCTL_FORMAT_TRACKS) and then relocate all defective blocks. </summary>
        DISK_FORMAT_DRIVE = 0x07C3CC,
        /// <summary> Formats one or more tracks without doing a low level format. </summary>
        DISK_FORMAT_TRACKS = 0x07C018,
        /// <summary> Formats one or more tracks without doing a low level format. </summary>
        DISK_FORMAT_TRACKS_EX = 0x07C02C,
        /// <summary> Returns the system's current read and write cache settings in the CACHE_INFORMATION structure. </summary>
        DISK_GET_CACHE_INFORMATION = 0x0740D4,
        /// <summary> Not Implemented </summary>
        DISK_GET_CACHE_SETTING = 0x0740E0,
        /// <summary> Retrieves the attributes of a disk.  To retrieve the attributes of a partition, send an IOCTL_DISK_GET_PARTITION_ATTRIBUTES request. </summary>
        DISK_GET_DISK_ATTRIBUTES = 0x0700F0,
        /// <summary> Returns the disk geometry, storage device media type, number of cylinders, tracks per cylinder, number per sectors per track, and bytes per sector in DISK_GEOMETRY. </summary>
        DISK_GET_DRIVE_GEOMETRY = 0x070000,
        /// <summary> Returns the disk geometry, disk partition and storage device media type, number of cylinders, tracks per cylinder, sectors per track, and bytes per sector. </summary>
        DISK_GET_DRIVE_GEOMETRY_EX = 0x0700A0,
        /// <summary> Returns, on fixed disks, the partition configuration, recognition status, and signatures.  This is the call used to determine the configuration. </summary>
        DISK_GET_DRIVE_LAYOUT = 0x07400C,
        /// <summary> Returns the partition configuration, recognition status, and signatures. </summary>
        DISK_GET_DRIVE_LAYOUT_EX = 0x070050,
        /// <summary> Retrieves the length, in bytes, in the member named Length of the output buffer, GET_LENGTH_INFORMATION. </summary>
        DISK_GET_LENGTH_INFO = 0x07405C,
        /// <summary> Returns a variable-length data structure, DISK_GEOMETRY_EX, that contains information about the device's numbers of cylinders, tracks per cylinder, sectors per track, and bytes per sector. </summary>
        DISK_GET_MEDIA_TYPES = 0x070C00,
        /// <summary> Retrieves the attributes of a partition.  To retrieve the attributes of a disk, send an IOCTL_DISK_GET_DISK_ATTRIBUTES request. </summary>
        DISK_GET_PARTITION_ATTRIBUTES = 0x0700E8,
        /// <summary> Returns information about the specified partition, such as type, boot detection, and recognition status.  This is the call used to determine that partition's configuration. </summary>
        DISK_GET_PARTITION_INFO = 0x074004,
        /// <summary> Returns information about the partition (partitions are specified by the starting offset of the partition, not a partition number). </summary>
        DISK_GET_PARTITION_INFO_EX = 0x070048,
        /// <summary> Retrieves the current Storage Area Network (SAN) policies setting for all storage buses. </summary>
        DISK_GET_SAN_SETTINGS = 0x074200,
        /// <summary> Retrieves the current ClusterDisk information. </summary>
        DISK_GET_SNAPSHOT_INFO = 0x074208,
        /// <summary> Returns the current state of the system's cache of the disk device's write cache setting. </summary>
        DISK_GET_WRITE_CACHE_STATE = 0x0740DC,
        /// <summary> Grows an existing partition.  The DRIVE_LAYOUT_INFORMATION structure is updated to reflect the new, larger partition. </summary>
        DISK_GROW_PARTITION = 0x07C0D0,
        /// <summary>
        /// The disk histogram codes use device type 0x07 with no access bits, so a handle opened
        /// without read or write rights can still send them. This is function 0x00D: (0x070034
        /// &gt;&gt; 2) &amp; 0xFFF.
        /// </summary>
        DISK_HISTOGRAM_DATA = 0x070034,
        /// <summary>
        /// Function 0x00E in the same any-access disk group.
        /// </summary>
        DISK_HISTOGRAM_RESET = 0x070038,
        /// <summary>
        /// Function 0x00C; it sits before the DATA and RESET codes in numeric order even though it
        /// is listed after them.
        /// </summary>
        DISK_HISTOGRAM_STRUCTURE = 0x070030,
        /// <summary>
        /// The low two bits are 3, so this code uses METHOD_NEITHER. The driver gets the caller's
        /// raw buffer pointers, and the buffers must stay valid until the call completes.
        /// </summary>
        DISK_INTERNAL_CLEAR_VERIFY = 0x070407,
        /// <summary>
        /// The low two bits are 0, so this is buffered, unlike the two neighbouring internal verify
        /// codes, which use METHOD_NEITHER.
        /// </summary>
        DISK_INTERNAL_SET_NOTIFY = 0x070408,
        /// <summary>
        /// METHOD_NEITHER with function 0x100, one below the 0x101 of DISK_INTERNAL_CLEAR_VERIFY.
        /// </summary>
        DISK_INTERNAL_SET_VERIFY = 0x070403,
        /// <summary> Determines whether the specified disk is currently clustered. </summary>
        DISK_IS_CLUSTERED = 0x0700F8,
        /// <summary> Determines whether the specified disk is writable. </summary>
        DISK_IS_WRITABLE = 0x070024,
        /// <summary> Not Implemented. </summary>
        DISK_LOAD_MEDIA = 0x07480C,
        /// <summary> Not Implemented. </summary>
        DISK_LOGGING = 0x070028,
        /// <summary> Locks or unlocks the door mechanism to admit or prevent removal of media. </summary>
        DISK_MEDIA_REMOVAL = 0x074804,
        /// <summary> Controls whether disk performance statistic gathering is on or off. </summary>
        DISK_PERFORMANCE = 0x070020,
        /// <summary> Turns disk performance statistic gathering off. </summary>
        DISK_PERFORMANCE_OFF = 0x070060,
        /// <summary> Requests the mapping of file system logical cluster numbers to disk sector numbers. </summary>
        DISK_REASSIGN_BLOCKS = 0x07C01C,
        /// <summary> Requests the mapping of file system logical cluster numbers to disk sector numbers. </summary>
        DISK_REASSIGN_BLOCKS_EX = 0x7C0A4,
        /// <summary>
        /// Read-access disk code, function 0x205. The handle needs read rights or the request is
        /// refused before it reaches the driver.
        /// </summary>
        DISK_RELEASE = 0x074814,
        /// <summary> Retrieves performance data.  Only the IDLE, IDLE_TIME, READ_TIME, WRITE_TIME, READ_COUNT, WRITE_COUNT, READ_BYTES and WRITE_BYTES fields in the output are initialized. </summary>
        DISK_REQUEST_DATA = 0x070040,
        /// <summary> Retrieves performance data.  Only the IDLE, READ_TIME, WRITE_TIME, BIN_COUNT and BIN_RANGES fields in the output are initialized. </summary>
        DISK_REQUEST_STRUCTURE = 0x07003C,
        /// <summary> Not Implemented. </summary>
        DISK_RESERVE = 0x074810,
        /// <summary> Returns the cluster response. </summary>
        DISK_RESET_SNAPSHOT_INFO = 0x07C210,
        /// <summary> Not Implemented. </summary>
        DISK_SENSE_DEVICE = 0x0703E0,
        /// <summary>
        /// Access bits 3 mean read and write: 0xC0D8 &gt;&gt; 14 = 3. The handle must be opened
        /// with both rights, or the call fails with access denied. The function is 0x036.
        /// </summary>
        DISK_SET_CACHE_INFORMATION = 0x07C0D8,
        /// <summary> Not Implemented. </summary>
        DISK_SET_CACHE_SETTING = 0x07C0E4,
        /// <summary> Not Implemented. </summary>
        DISK_SET_DISK_ATTRIBUTES = 0x07C0F4,
        /// <summary> Sets the partition table on a fixed disk. </summary>
        DISK_SET_DRIVE_LAYOUT = 0x07C010,
        /// <summary> Not Implemented. </summary>
        DISK_SET_DRIVE_LAYOUT_EX = 0x07C054,
        /// <summary> Not Implemented. </summary>
        DISK_SET_PARTITION_ATTRIBUTES = 0x07C0EC,
        /// <summary> Sets the partition type on the partition specified. </summary>
        DISK_SET_PARTITION_INFO = 0x07C008,
        /// <summary> Not Implemented. </summary>
        DISK_SET_PARTITION_INFO_EX = 0x07C04C,
        /// <summary> Not Implemented. </summary>
        DISK_SET_SAN_SETTINGS = 0x7C204,
        /// <summary> Not Implemented. </summary>
        DISK_SET_SNAPSHOT_INFO = 0x7C20C,
        /// <summary>
        /// Function 0x400 with read and write access: 0x07D000 = (0x07 &lt;&lt; 16) | (3 &lt;&lt;
        /// 14) | (0x400 &lt;&lt; 2).
        /// </summary>
        DISK_SIMBAD = 0x07D000,
        /// <summary> Not Implemented. </summary>
        DISK_UPDATE_DRIVE_SIZE = 0x7C0C8,
        /// <summary> Updates the data used by IOCTL_DISK_GET_DRIVE_GEOMETRY and other disk controller information-related I/O control operations. </summary>
        DISK_UPDATE_PROPERTIES = 0x070140,
        /// <summary> Not Implemented. </summary>
        DISK_VERIFY = 0x070014,
        /// <summary>
        /// The DOT4 codes all use device type 0x3A, with function numbers from 0x800 up. Bit 13
        /// carries the top of the function field, not an access bit, so (0x3A2014 &gt;&gt; 2) &amp;
        /// 0xFFF = 0x805.
        /// </summary>
        DOT4_ADD_ACTIVITY_BROADCAST = 0x3A2014u,
        /// <summary>
        /// Function 0x802, buffered.
        /// </summary>
        DOT4_CLOSE_CHANNEL = 0x3A2008u,
        /// <summary>
        /// Low bits 2 mean METHOD_OUT_DIRECT; the output buffer is locked and mapped for the driver
        /// rather than copied.
        /// </summary>
        DOT4_CREATE_SOCKET = 0x3A2022u,
        /// <summary>
        /// Function 0x80A with METHOD_OUT_DIRECT.
        /// </summary>
        DOT4_DESTROY_SOCKET = 0x3A202Au,
        /// <summary>
        /// This is only a 12-bit number, not a full code. It equals the function field of
        /// DOT4_DESTROY_SOCKET: (0x3A202A &gt;&gt; 2) &amp; 0xFFF = 0x80A. As a code it would carry
        /// device type 0.
        /// </summary>
        DOT4_LAST = 0x80Au,
        /// <summary>
        /// Function 0x801 with METHOD_OUT_DIRECT.
        /// </summary>
        DOT4_OPEN_CHANNEL = 0x3A2006u,
        /// <summary>
        /// The read uses METHOD_OUT_DIRECT (low bits 2), so data comes back through a locked output
        /// buffer.
        /// </summary>
        DOT4_READ = 0x3A200Eu,
        /// <summary>
        /// Function 0x806, buffered.
        /// </summary>
        DOT4_REMOVE_ACTIVITY_BROADCAST = 0x3A2018u,
        /// <summary>
        /// Function 0x807 with METHOD_OUT_DIRECT, so the driver can hold the output buffer while it
        /// waits.
        /// </summary>
        DOT4_WAIT_ACTIVITY_BROADCAST = 0x3A201Eu,
        /// <summary>
        /// Function 0x809 with METHOD_OUT_DIRECT.
        /// </summary>
        DOT4_WAIT_FOR_CHANNEL = 0x3A2026u,
        /// <summary>
        /// The write uses METHOD_IN_DIRECT (low bits 1); the input data is locked in place rather
        /// than copied.
        /// </summary>
        DOT4_WRITE = 0x3A2011u,
        /// <summary>
        /// The DVD codes use device type 0x33 and read access: 0x5000 &gt;&gt; 14 = 1. This is
        /// function 0x403.
        /// </summary>
        DVD_END_SESSION = 0x33500Cu,
        /// <summary>
        /// Function 0x405, read access.
        /// </summary>
        DVD_GET_REGION = 0x335014u,
        /// <summary>
        /// Function 0x401, read access.
        /// </summary>
        DVD_READ_KEY = 0x335004u,
        /// <summary>
        /// Function 0x450, well apart from the session and key functions 0x400 to 0x406.
        /// </summary>
        DVD_READ_STRUCTURE = 0x335140u,
        /// <summary>
        /// Function 0x402, read access only.
        /// </summary>
        DVD_SEND_KEY = 0x335008u,
        /// <summary>
        /// It sends the same kind of request as DVD_SEND_KEY, but access 3 means the handle must
        /// also have write rights: 0x33D018 = (0x33 &lt;&lt; 16) | (3 &lt;&lt; 14) | (0x406
        /// &lt;&lt; 2).
        /// </summary>
        DVD_SEND_KEY2 = 0x33D018u,
        /// <summary>
        /// Function 0x404, read access.
        /// </summary>
        DVD_SET_READ_AHEAD = 0x335010u,
        /// <summary>
        /// Function 0x400, the first of the read-access DVD codes.
        /// </summary>
        DVD_START_SESSION = 0x335000u,
        /// <summary> Requests that a storage device attach a new physical device object (PDO). </summary>
        EHSTOR_DEVICE_ENUMERATE_PDOS = 0x2D1410u,
        /// <summary>
        /// Enhanced storage codes share device type 0x2D with the STORAGE_* codes. This is function
        /// 0x502, two past STORAGE_QUERY_PROPERTY's 0x500.
        /// </summary>
        EHSTOR_DEVICE_GET_AUTHZ_STATE = 0x2D1408u,
        /// <summary>
        /// Function 0x501, any access.
        /// </summary>
        EHSTOR_DEVICE_SET_AUTHZ_STATE = 0x2D1404u,
        /// <summary>
        /// Function 0x503, any access.
        /// </summary>
        EHSTOR_DEVICE_SILO_COMMAND = 0x2D140Cu,
        /// <summary>
        /// The value is zero. It is also default(IOCTL) and is shared by HID_GET_FRIENDLY_NAME,
        /// CDROM_SUB_Q_CHANNEL and two IR members, so a zero may print as any of these names.
        /// </summary>
        ENTER_PRIORITY_RECEIVE = 0x0u,
        /// <summary>
        /// Device type 0x34, function 0x200, buffered. The other FSVIDEO codes count up from here
        /// in steps of 4.
        /// </summary>
        FSVIDEO_COPY_FRAME_BUFFER = 0x340800u,
        /// <summary> Reverses the mouse pointer. </summary>
        /// <remarks> The data stored in Buffer pointer is a PFSVIDEO_REVERSE_MOUSE_POINTER structure.</remarks>
        FSVIDEO_REVERSE_MOUSE_POINTER = 0x340808u,
        /// <summary> Sets a new mode for the display. </summary>
        /// <remarks> The data stored in Buffer pointer is a FSVIDEO_SET_CURRENT_MODE structure. </remarks>
        FSVIDEO_SET_CURRENT_MODE = 0x34080Cu,
        /// <summary> Sets the position of the mouse cursor. </summary>
        /// <remarks> The data stored in Buffer pointer is a FSVIDEO_SET_CURSOR_POSITION structure. </remarks>
        FSVIDEO_SET_CURSOR_POSITION = 0x340814u,
        /// <summary> Returns the bits per pixel, width in pixels, height in scan lines, frame buffer origin in video display memory, and frame buffer width in bytes to the buffer at Buffer.  </summary>
        /// <remarks> The data stored in Buffer pointer is a FSVIDEO_MODE_INFORMATION structure. </remarks>
        FSVIDEO_SET_SCREEN_INFORMATION = 0x340810u,
        /// <summary> Writes the data in the buffer to the appropriate location in the frame buffer. </summary>
        FSVIDEO_WRITE_TO_FRAME_BUFFER = 0x340804u,
        /// <summary>
        /// The 0x8000xxxx codes have device type 0x8000, which sets the top bit of the uint. This
        /// is why the enum is based on uint and not int. This one is function 0x805.
        /// </summary>
        GET_CHANNEL_ALIGN_RQST = 0x80002014u,
        /// <summary>
        /// Function 0x806 of device type 0x8000.
        /// </summary>
        GET_DEVICE_DESCRIPTOR = 0x80002018u,
        /// <summary>
        /// This value equals INTERNAL_USB_GET_CONTROLLER_NAME (0x220424). The two names are
        /// interchangeable to the enum.
        /// </summary>
        GET_HCD_DRIVERKEY_NAME = 0x220424u,
        /// <summary>
        /// HID device type 0x0B, function 0x068, buffered.
        /// </summary>
        GET_NUM_DEVICE_INPUT_BUFFERS = 0x0B01A0u,
        /// <summary>
        /// The low bits are 2, so this is METHOD_OUT_DIRECT, unlike the buffered HID codes around
        /// it.
        /// </summary>
        GET_PHYSICAL_DESCRIPTOR = 0x0B019Au,
        /// <summary>
        /// Function 0x80A of device type 0x8000.
        /// </summary>
        GET_PIPE_CONFIGURATION = 0x80002028u,
        /// <summary>
        /// Device type 0x29 is shared with the battery, thermal and lid codes. This is function
        /// 0x060.
        /// </summary>
        GET_PROCESSOR_OBJ_INFO = 0x294180u,
        /// <summary>
        /// Function 0x050 in the 0x29 device type.
        /// </summary>
        GET_SYS_BUTTON_CAPS = 0x294140u,
        /// <summary>
        /// Function 0x051; it follows GET_SYS_BUTTON_CAPS by 4.
        /// </summary>
        GET_SYS_BUTTON_EVENT = 0x294144u,
        /// <summary>
        /// Device type 0x04, the same as the SCSI and ATA codes, function 0xBB8: (0x2EE0 &gt;&gt;
        /// 2) &amp; 0xFFF.
        /// </summary>
        GET_TUPLE_DATA = 0x042EE0u,
        /// <summary>
        /// Function 0x808 of device type 0x8000.
        /// </summary>
        GET_USB_DESCRIPTOR = 0x80002020u,
        /// <summary>
        /// Function 0x800, the lowest of the 0x8000-type codes here: 0x2000 &gt;&gt; 2 = 0x800.
        /// </summary>
        GET_VERSION = 0x80002000u,
        /// <summary>
        /// The low bits are 3, so this is METHOD_NEITHER; the driver sees the raw caller pointers.
        /// </summary>
        HID_ACTIVATE_DEVICE = 0x0B001Fu,
        /// <summary>
        /// METHOD_NEITHER, function 0x008, right after HID_ACTIVATE_DEVICE.
        /// </summary>
        HID_DEACTIVATE_DEVICE = 0x0B0023u,
        /// <summary>
        /// METHOD_NEITHER, function 0x083.
        /// </summary>
        HID_DISABLE_SECURE_READ = 0x0B020Fu,
        /// <summary>
        /// METHOD_NEITHER, function 0x082.
        /// </summary>
        HID_ENABLE_SECURE_READ = 0x0B020Bu,
        /// <summary>
        /// The low bits are 3, so METHOD_NEITHER, with function 0x065.
        /// </summary>
        HID_FLUSH_QUEUE = 0x0B0197u,
        /// <summary>
        /// METHOD_NEITHER with function 0x064.
        /// </summary>
        HID_GET_COLLECTION_DESCRIPTOR = 0x0B0193u,
        /// <summary>
        /// Buffered (low bits 0), function 0x06A.
        /// </summary>
        HID_GET_COLLECTION_INFORMATION = 0x0B01A8u,
        /// <summary>
        /// METHOD_NEITHER, function 0x009.
        /// </summary>
        HID_GET_DEVICE_ATTRIBUTES = 0x0B0027u,
        /// <summary>
        /// METHOD_NEITHER, function 0x000, the base of the HID device type.
        /// </summary>
        HID_GET_DEVICE_DESCRIPTOR = 0x0B0003u,
        /// <summary>
        /// Buffered, function 0x064. It shares its function number with
        /// HID_GET_COLLECTION_DESCRIPTOR but uses a different method.
        /// </summary>
        HID_GET_DRIVER_CONFIG = 0x0B0190u,
        /// <summary>
        /// Low bits 2, so METHOD_OUT_DIRECT: the feature report is written into a locked output
        /// buffer.
        /// </summary>
        HID_GET_FEATURE = 0x0B0192u,
        /// <summary>
        /// Zero, shared with several other members; see ENTER_PRIORITY_RECEIVE.
        /// </summary>
        HID_GET_FRIENDLY_NAME = 0x0u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x067.
        /// </summary>
        HID_GET_HARDWARE_ID = 0x0B019Eu,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x078.
        /// </summary>
        HID_GET_INDEXED_STRING = 0x0B01E2u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x068.
        /// </summary>
        HID_GET_INPUT_REPORT = 0x0B01A2u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x06E.
        /// </summary>
        HID_GET_MANUFACTURER_STRING = 0x0B01BAu,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x079.
        /// </summary>
        HID_GET_MS_GENRE_DESCRIPTOR = 0x0B01E6u,
        /// <summary>
        /// Buffered, function 0x066.
        /// </summary>
        HID_GET_POLL_FREQUENCY_MSEC = 0x0B0198u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x06F.
        /// </summary>
        HID_GET_PRODUCT_STRING = 0x0B01BEu,
        /// <summary>
        /// METHOD_NEITHER, function 0x001.
        /// </summary>
        HID_GET_REPORT_DESCRIPTOR = 0x0B0007u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x070.
        /// </summary>
        HID_GET_SERIALNUMBER_STRING = 0x0B01C2u,
        /// <summary>
        /// METHOD_NEITHER, function 0x004.
        /// </summary>
        HID_GET_STRING = 0x0B0013u,
        /// <summary>
        /// METHOD_NEITHER, function 0x002.
        /// </summary>
        HID_READ_REPORT = 0x0B000Bu,
        /// <summary>
        /// METHOD_NEITHER, function 0x00A.
        /// </summary>
        HID_SEND_IDLE_NOTIFICATION_REQUEST = 0x0B002Bu,
        /// <summary>
        /// Low bits 0, so buffered; the low bits hold the method, not part of the function.
        /// </summary>
        HID_SET_DRIVER_CONFIG = 0x0B0194u,
        /// <summary>
        /// Low bits 1, so METHOD_IN_DIRECT: the feature report is read from a locked input buffer.
        /// </summary>
        HID_SET_FEATURE = 0x0B0191u,
        /// <summary>
        /// Low bits 1, METHOD_IN_DIRECT, function 0x065.
        /// </summary>
        HID_SET_OUTPUT_REPORT = 0x0B0195u,
        /// <summary>
        /// Buffered, function 0x067.
        /// </summary>
        HID_SET_POLL_FREQUENCY_MSEC = 0x0B019Cu,
        /// <summary>
        /// METHOD_NEITHER, function 0x003.
        /// </summary>
        HID_WRITE_REPORT = 0x0B000Fu,
        /// <summary>
        /// Same device type and read-write access as ATA_PASS_THROUGH (0x04D02C). This one is
        /// function 0x40A, one below it.
        /// </summary>
        IDE_PASS_THROUGH = 0x04D028u,
        /// <summary>
        /// Parallel device type 0x16, function 0x005.
        /// </summary>
        IEEE1284_GET_MODE = 0x160014u,
        /// <summary>
        /// Function 0x006 of the parallel device type.
        /// </summary>
        IEEE1284_NEGOTIATE = 0x160018u,
        /// <summary>
        /// This value equals USB_DIAGNOSTIC_MODE_ON (0x220400). Device type 0x22 is used by many
        /// unrelated drivers, so only the target device tells these codes apart.
        /// </summary>
        IEEE1394_API_REQUEST = 0x220400u,
        /// <summary>
        /// METHOD_NEITHER, as are the other internal Bluetooth codes.
        /// </summary>
        INTERNAL_BTHENUM_GET_DEVINFO = 0x41000Bu,
        /// <summary>
        /// METHOD_NEITHER, function 0x001.
        /// </summary>
        INTERNAL_BTHENUM_GET_ENUMINFO = 0x410007u,
        /// <summary>
        /// METHOD_NEITHER, function 0x000.
        /// </summary>
        INTERNAL_BTH_SUBMIT_BRB = 0x410003u,
        /// <summary>
        /// Parallel device type, function 0x018.
        /// </summary>
        INTERNAL_DESELECT_DEVICE = 0x160060u,
        /// <summary>
        /// Function 0x036 of the parallel device type.
        /// </summary>
        INTERNAL_DISABLE_END_OF_CHAIN_BUS_RESCAN = 0x1600D8u,
        /// <summary>
        /// Function 0x020 of the parallel device type.
        /// </summary>
        INTERNAL_DISCONNECT_IDLE = 0x160080u,
        /// <summary>
        /// Function 0x037; this is the ENABLE half of the DISABLE code above.
        /// </summary>
        INTERNAL_ENABLE_END_OF_CHAIN_BUS_RESCAN = 0x1600DCu,
        /// <summary>
        /// Function 0x011 of the parallel device type.
        /// </summary>
        INTERNAL_GET_MORE_PARALLEL_PORT_INFO = 0x160044u,
        /// <summary>
        /// This value equals PAR_IS_PORT_FREE (0x160054).
        /// </summary>
        INTERNAL_GET_PARALLEL_PNP_INFO = 0x160054u,
        /// <summary>
        /// This value equals PAR_QUERY_RAW_DEVICE_ID (0x160030).
        /// </summary>
        INTERNAL_GET_PARALLEL_PORT_INFO = 0x160030u,
        /// <summary>
        /// Function 0x01D of the parallel device type.
        /// </summary>
        INTERNAL_GET_PARPORT_FDO = 0x160074u,
        /// <summary>
        /// Device type 0x0B, function 0xFF2, METHOD_NEITHER. The i8042 keyboard codes sit at the
        /// top of the 12-bit function range.
        /// </summary>
        INTERNAL_I8042_CONTROLLER_WRITE_BUFFER = 0x0B3FCBu,
        /// <summary>
        /// Function 0xFF0, METHOD_NEITHER.
        /// </summary>
        INTERNAL_I8042_HOOK_KEYBOARD = 0x0B3FC3u,
        /// <summary>
        /// This matches the keyboard hook code except for device type 0x0F instead of 0x0B.
        /// </summary>
        INTERNAL_I8042_HOOK_MOUSE = 0x0F3FC3u,
        /// <summary>
        /// Function 0xFF3, METHOD_NEITHER.
        /// </summary>
        INTERNAL_I8042_KEYBOARD_START_INFORMATION = 0x0B3FCFu,
        /// <summary>
        /// Function 0xFF1, METHOD_NEITHER.
        /// </summary>
        INTERNAL_I8042_KEYBOARD_WRITE_BUFFER = 0x0B3FC7u,
        /// <summary>
        /// Mouse counterpart of the keyboard start-information code, using device type 0x0F.
        /// </summary>
        INTERNAL_I8042_MOUSE_START_INFORMATION = 0x0F3FCFu,
        /// <summary>
        /// Mouse counterpart of the keyboard write-buffer code, using device type 0x0F.
        /// </summary>
        INTERNAL_I8042_MOUSE_WRITE_BUFFER = 0x0F3FC7u,
        /// <summary>
        /// This value equals PAR_QUERY_LOCATION (0x160058).
        /// </summary>
        INTERNAL_INIT_1284_3_BUS = 0x160058u,
        /// <summary>
        /// METHOD_NEITHER, function 0x080: (0x0B0203 &gt;&gt; 2) &amp; 0xFFF.
        /// </summary>
        INTERNAL_KEYBOARD_CONNECT = 0x0B0203u,
        /// <summary>
        /// METHOD_NEITHER, function 0x400.
        /// </summary>
        INTERNAL_KEYBOARD_DISABLE = 0x0B1003u,
        /// <summary>
        /// METHOD_NEITHER, function 0x100.
        /// </summary>
        INTERNAL_KEYBOARD_DISCONNECT = 0x0B0403u,
        /// <summary>
        /// METHOD_NEITHER, function 0x200.
        /// </summary>
        INTERNAL_KEYBOARD_ENABLE = 0x0B0803u,
        /// <summary>
        /// Function 0x025 of the parallel device type.
        /// </summary>
        INTERNAL_LOCK_PORT = 0x160094u,
        /// <summary>
        /// Function 0x034 of the parallel device type.
        /// </summary>
        INTERNAL_LOCK_PORT_NO_SELECT = 0x1600D0u,
        /// <summary>
        /// Mouse counterpart of INTERNAL_KEYBOARD_CONNECT, using device type 0x0F.
        /// </summary>
        INTERNAL_MOUSE_CONNECT = 0x0F0203u,
        /// <summary>
        /// Mouse counterpart of INTERNAL_KEYBOARD_DISABLE, using device type 0x0F.
        /// </summary>
        INTERNAL_MOUSE_DISABLE = 0x0F1003u,
        /// <summary>
        /// Mouse counterpart of INTERNAL_KEYBOARD_DISCONNECT, using device type 0x0F.
        /// </summary>
        INTERNAL_MOUSE_DISCONNECT = 0x0F0403u,
        /// <summary>
        /// Mouse counterpart of INTERNAL_KEYBOARD_ENABLE, using device type 0x0F.
        /// </summary>
        INTERNAL_MOUSE_ENABLE = 0x0F0803u,
        /// <summary>
        /// This value equals PAR_TEST (0x160050).
        /// </summary>
        INTERNAL_PARALLEL_CLEAR_CHIP_MODE = 0x160050u,
        /// <summary>
        /// This value equals PAR_ECP_HOST_RECOVERY (0x160034).
        /// </summary>
        INTERNAL_PARALLEL_CONNECT_INTERRUPT = 0x160034u,
        /// <summary>
        /// This value equals PAR_GET_READ_ADDRESS (0x160038).
        /// </summary>
        INTERNAL_PARALLEL_DISCONNECT_INTERRUPT = 0x160038u,
        /// <summary>
        /// This value equals PAR_PING (0x16002C).
        /// </summary>
        INTERNAL_PARALLEL_PORT_ALLOCATE = 0x16002Cu,
        /// <summary>
        /// Function 0x028 of the parallel device type.
        /// </summary>
        INTERNAL_PARALLEL_PORT_FREE = 0x1600A0u,
        /// <summary>
        /// Function 0x013 of the parallel device type.
        /// </summary>
        INTERNAL_PARALLEL_SET_CHIP_MODE = 0x16004Cu,
        /// <summary>
        /// Function 0x012 of the parallel device type.
        /// </summary>
        INTERNAL_PARCHIP_CONNECT = 0x160048u,
        /// <summary>
        /// Function 0x01E of the parallel device type.
        /// </summary>
        INTERNAL_PARCLASS_CONNECT = 0x160078u,
        /// <summary>
        /// Function 0x01F of the parallel device type.
        /// </summary>
        INTERNAL_PARCLASS_DISCONNECT = 0x16007Cu,
        /// <summary>
        /// Function 0x029 of the parallel device type.
        /// </summary>
        INTERNAL_PARDOT3_CONNECT = 0x1600A4u,
        /// <summary>
        /// Function 0x02A of the parallel device type.
        /// </summary>
        INTERNAL_PARDOT3_DISCONNECT = 0x1600A8u,
        /// <summary>
        /// Function 0x02B of the parallel device type.
        /// </summary>
        INTERNAL_PARDOT3_RESET = 0x1600ACu,
        /// <summary>
        /// Function 0x02C of the parallel device type.
        /// </summary>
        INTERNAL_PARDOT3_SIGNAL = 0x1600B0u,
        /// <summary>
        /// Function 0x032 of the parallel device type.
        /// </summary>
        INTERNAL_REGISTER_FOR_REMOVAL_RELATIONS = 0x1600C8u,
        /// <summary>
        /// This value equals PAR_GET_WRITE_ADDRESS (0x16003C).
        /// </summary>
        INTERNAL_RELEASE_PARALLEL_PORT_INFO = 0x16003Cu,
        /// <summary>
        /// Function 0x017 of the parallel device type.
        /// </summary>
        INTERNAL_SELECT_DEVICE = 0x16005Cu,
        /// <summary>
        /// METHOD_NEITHER in the serial-enumerator device type 0x37.
        /// </summary>
        INTERNAL_SERENUM_REMOVE_SELF = 0x370207u,
        /// <summary>
        /// Function 0x026 of the parallel device type.
        /// </summary>
        INTERNAL_UNLOCK_PORT = 0x160098u,
        /// <summary>
        /// Function 0x035 of the parallel device type.
        /// </summary>
        INTERNAL_UNLOCK_PORT_NO_DESELECT = 0x1600D4u,
        /// <summary>
        /// Function 0x033 of the parallel device type.
        /// </summary>
        INTERNAL_UNREGISTER_FOR_REMOVAL_RELATIONS = 0x1600CCu,
        /// <summary>
        /// These USB literals have no u suffix. They still compile because each is a constant int
        /// that fits in uint; a literal above int.MaxValue would take the suffix on its own.
        /// </summary>
        INTERNAL_USB_CYCLE_PORT = 0x22001F,
        /// <summary>
        /// METHOD_NEITHER, function 0x005.
        /// </summary>
        INTERNAL_USB_ENABLE_PORT = 0x220017,
        /// <summary>
        /// This value equals USB_HCD_GET_STATS_2 (0x220428).
        /// </summary>
        INTERNAL_USB_GET_BUSGUID_INFO = 0x220428,
        /// <summary>
        /// This value equals USB_GET_NODE_CONNECTION_DRIVERKEY_NAME (0x220420).
        /// </summary>
        INTERNAL_USB_GET_BUS_INFO = 0x220420,
        /// <summary>
        /// This value equals GET_HCD_DRIVERKEY_NAME (0x220424).
        /// </summary>
        INTERNAL_USB_GET_CONTROLLER_NAME = 0x220424,
        /// <summary>
        /// METHOD_NEITHER, function 0x113.
        /// </summary>
        INTERNAL_USB_GET_DEVICE_CONFIG_INFO = 0x22044F,
        /// <summary>
        /// METHOD_NEITHER, function 0x10C.
        /// </summary>
        INTERNAL_USB_GET_DEVICE_HANDLE = 0x220433,
        /// <summary>
        /// METHOD_NEITHER, function 0x10D.
        /// </summary>
        INTERNAL_USB_GET_DEVICE_HANDLE_EX = 0x220437,
        /// <summary>
        /// METHOD_NEITHER, function 0x006.
        /// </summary>
        INTERNAL_USB_GET_HUB_COUNT = 0x22001B,
        /// <summary>
        /// Buffered (low bits 0), unlike the METHOD_NEITHER internal USB codes around it.
        /// </summary>
        INTERNAL_USB_GET_HUB_NAME = 0x220020,
        /// <summary>
        /// Buffered, function 0x10B.
        /// </summary>
        INTERNAL_USB_GET_PARENT_HUB_INFO = 0x22042C,
        /// <summary>
        /// METHOD_NEITHER, function 0x004.
        /// </summary>
        INTERNAL_USB_GET_PORT_STATUS = 0x220013,
        /// <summary>
        /// METHOD_NEITHER, function 0x003.
        /// </summary>
        INTERNAL_USB_GET_ROOTHUB_PDO = 0x22000F,
        /// <summary>
        /// METHOD_NEITHER, function 0x10F.
        /// </summary>
        INTERNAL_USB_GET_TOPOLOGY_ADDRESS = 0x22043F,
        /// <summary>
        /// METHOD_NEITHER, function 0x10E.
        /// </summary>
        INTERNAL_USB_GET_TT_DEVICE_HANDLE = 0x22043B,
        /// <summary>
        /// METHOD_NEITHER, function 0x110.
        /// </summary>
        INTERNAL_USB_NOTIFY_IDLE_READY = 0x220443,
        /// <summary>
        /// METHOD_NEITHER, function 0x00A.
        /// </summary>
        INTERNAL_USB_RECORD_FAILURE = 0x22002B,
        /// <summary>
        /// METHOD_NEITHER, function 0x112.
        /// </summary>
        INTERNAL_USB_REQ_GLOBAL_RESUME = 0x22044B,
        /// <summary>
        /// METHOD_NEITHER, function 0x111.
        /// </summary>
        INTERNAL_USB_REQ_GLOBAL_SUSPEND = 0x220447,
        /// <summary>
        /// METHOD_NEITHER, function 0x001.
        /// </summary>
        INTERNAL_USB_RESET_PORT = 0x220007,
        /// <summary>
        /// METHOD_NEITHER, function 0x009.
        /// </summary>
        INTERNAL_USB_SUBMIT_IDLE_NOTIFICATION = 0x220027,
        /// <summary>
        /// METHOD_NEITHER, function 0x000, the base of this internal USB group.
        /// </summary>
        INTERNAL_USB_SUBMIT_URB = 0x220003,
        /// <summary> Provided for backward compatibility only. Applications should use the IP Helper GetAdaptersAddresses function instead. </summary>
        IP_ADDCHANGE_NOTIFY_REQUEST = 0x000066u,
        /// <summary> Provided for backward compatibility only. Applications should use the IP Helper GetBestInterface function instead. </summary>
        IP_GET_BEST_INTERFACE = 0x000069u,
        /// <summary> Provided for backward compatibility only. Applications should use the IP Helper GetInterfaceInfo function instead. </summary>
        IP_INTERFACE_INFO = 0x000068u,
        /// <summary> Provided for backward compatibility only. Applications should use the IP Helper NotifyRouteChange function instead. </summary>
        IP_RTCHANGE_NOTIFY_REQUEST = 0x000065u,
        /// <summary>
        /// Network device type 0x12, function 0x00C, buffered; PF_SET_EXTENSION_POINTER uses the
        /// same device type.
        /// </summary>
        IP_SET_FIREWALL_HOOK = 0x128030u,
        /// <summary> Provided for backward compatibility only. </summary>
        IP_UNIDIRECTIONAL_ADAPTER_ADDRESS = 0x00006Au,
        /// <summary>
        /// The IR codes use device type 0x0F60. The access bits here are 2 (0x8028 &gt;&gt; 14), so
        /// the handle needs write rights.
        /// </summary>
        IR_ENTER_PRIORITY_RECEIVE = 0x0F608028u,
        /// <summary>
        /// Zero, shared with several other members; see ENTER_PRIORITY_RECEIVE.
        /// </summary>
        IR_ENTER_PRIORITY_RECEIVE_PARAMS = 0x00000000u,
        /// <summary>
        /// Write access, function 0x00B.
        /// </summary>
        IR_EXIT_PRIORITY_RECEIVE = 0x0F60802Cu,
        /// <summary>
        /// Write access, function 0x003.
        /// </summary>
        IR_FLASH_RECEIVER = 0x0F60800Cu,
        /// <summary>
        /// Zero, like IR_ENTER_PRIORITY_RECEIVE_PARAMS. Both names print and parse as the same
        /// value.
        /// </summary>
        IR_GET_DEVCAPS = 0x00000000u,
        /// <summary>
        /// Read access (0x4004 &gt;&gt; 14 = 1), function 0x001.
        /// </summary>
        IR_GET_DEV_CAPS = 0x0F604004u,
        /// <summary>
        /// Read access, function 0x002.
        /// </summary>
        IR_GET_EMITTERS = 0x0F604008u,
        /// <summary>
        /// No access bits, function 0x009.
        /// </summary>
        IR_HANDSHAKE = 0x0F600024u,
        /// <summary>
        /// Read access with METHOD_OUT_DIRECT (low bits 2).
        /// </summary>
        IR_PRIORITY_RECEIVE = 0x0F604022u,
        /// <summary>
        /// Read access with METHOD_OUT_DIRECT, function 0x006.
        /// </summary>
        IR_RECEIVE = 0x0F60401Au,
        /// <summary>
        /// Write access, function 0x004, buffered.
        /// </summary>
        IR_RESET_DEVICE = 0x0F608010u,
        /// <summary>
        /// Write access, function 0x00E.
        /// </summary>
        IR_SET_WAKE_PATTERN = 0x0F608038u,
        /// <summary>
        /// Write access with METHOD_IN_DIRECT (low bits 1), function 0x005.
        /// </summary>
        IR_TRANSMIT = 0x0F608015u,
        /// <summary>
        /// Write access, function 0x00D.
        /// </summary>
        IR_USER_CLOSE = 0x0F608034u,
        /// <summary>
        /// Write access, function 0x00C.
        /// </summary>
        IR_USER_OPEN = 0x0F608030u,
        /// <summary>
        /// Keyboard codes use device type 0x0B, the same as HID. This is function 0x040.
        /// </summary>
        KEYBOARD_INSERT_DATA = 0xB0100u,
        /// <summary>
        /// Function 0x000 of the keyboard codes.
        /// </summary>
        KEYBOARD_QUERY_ATTRIBUTES = 0xB0000u,
        /// <summary>
        /// Function 0x400.
        /// </summary>
        KEYBOARD_QUERY_IME_STATUS = 0xB1000u,
        /// <summary>
        /// Function 0x010.
        /// </summary>
        KEYBOARD_QUERY_INDICATORS = 0xB0040u,
        /// <summary>
        /// Function 0x020.
        /// </summary>
        KEYBOARD_QUERY_INDICATOR_TRANSLATION = 0xB0080u,
        /// <summary>
        /// Function 0x008.
        /// </summary>
        KEYBOARD_QUERY_TYPEMATIC = 0xB0020u,
        /// <summary>
        /// Function 0x401.
        /// </summary>
        KEYBOARD_SET_IME_STATUS = 0xB1004u,
        /// <summary>
        /// Function 0x002.
        /// </summary>
        KEYBOARD_SET_INDICATORS = 0xB0008u,
        /// <summary>
        /// Function 0x001.
        /// </summary>
        KEYBOARD_SET_TYPEMATIC = 0xB0004u,
        /// <summary>
        /// Kernel-streaming codes use device type 0x2F and METHOD_NEITHER, so the driver sees raw
        /// caller pointers.
        /// </summary>
        KS_DISABLE_EVENT = 0x2F000Bu,
        /// <summary>
        /// METHOD_NEITHER, function 0x001.
        /// </summary>
        KS_ENABLE_EVENT = 0x2F0007u,
        /// <summary>
        /// METHOD_NEITHER, function 0x007.
        /// </summary>
        KS_HANDSHAKE = 0x2F001Fu,
        /// <summary>
        /// METHOD_NEITHER, function 0x003.
        /// </summary>
        KS_METHOD = 0x2F000Fu,
        /// <summary>
        /// METHOD_NEITHER, function 0x000.
        /// </summary>
        KS_PROPERTY = 0x2F0003u,
        /// <summary>
        /// Read access (bits 14 and 15 equal 1) and METHOD_NEITHER, function 0x005.
        /// </summary>
        KS_READ_STREAM = 0x2F4017u,
        /// <summary>
        /// METHOD_NEITHER, function 0x006.
        /// </summary>
        KS_RESET_STATE = 0x2F001Bu,
        /// <summary>
        /// Write access (bits 14 and 15 equal 2) and METHOD_NEITHER, function 0x004.
        /// </summary>
        KS_WRITE_STREAM = 0x2F8013u,
        /// <summary>
        /// Device type 0x14, function 0x03C, buffered.
        /// </summary>
        LMR_ARE_FILE_OBJECTS_ON_SAME_SERVER = 0x1400F0u,
        /// <summary>
        /// Read and write access in device type 0x04, function 0x40E.
        /// </summary>
        MINIPORT_PROCESS_SERVICE_IRP = 0x4D038u,
        /// <summary>
        /// Modem device type 0x2B, function 0x00B.
        /// </summary>
        MODEM_CHECK_FOR_MODEM = 0x2B002Cu,
        /// <summary>
        /// Function 0x004 of the modem codes.
        /// </summary>
        MODEM_GET_DLE = 0x2B0010u,
        /// <summary>
        /// Function 0x008.
        /// </summary>
        MODEM_GET_MESSAGE = 0x2B0020u,
        /// <summary>
        /// Function 0x001.
        /// </summary>
        MODEM_GET_PASSTHROUGH = 0x2B0004u,
        /// <summary>
        /// Function 0x009.
        /// </summary>
        MODEM_SEND_GET_MESSAGE = 0x2B0024u,
        /// <summary>
        /// Function 0x00A.
        /// </summary>
        MODEM_SEND_LOOPBACK_MESSAGE = 0x2B0028u,
        /// <summary>
        /// Function 0x007.
        /// </summary>
        MODEM_SEND_MESSAGE = 0x2B001Cu,
        /// <summary>
        /// Function 0x003.
        /// </summary>
        MODEM_SET_DLE_MONITORING = 0x2B000Cu,
        /// <summary>
        /// Function 0x005.
        /// </summary>
        MODEM_SET_DLE_SHIELDING = 0x2B0014u,
        /// <summary>
        /// Function 0x00C.
        /// </summary>
        MODEM_SET_MIN_POWER = 0x2B0030u,
        /// <summary>
        /// Function 0x002.
        /// </summary>
        MODEM_SET_PASSTHROUGH = 0x2B0008u,
        /// <summary>
        /// Function 0x006.
        /// </summary>
        MODEM_STOP_WAVE_RECEIVE = 0x2B0018u,
        /// <summary>
        /// Function 0x00D.
        /// </summary>
        MODEM_WATCH_FOR_RESUME = 0x2B0034u,
        /// <summary>
        /// Device type 0x4D with read and write access, function 0x004.
        /// </summary>
        MOUNTDEV_LINK_CREATED = 0x4DC010u,
        /// <summary>
        /// Read and write access, function 0x005.
        /// </summary>
        MOUNTDEV_LINK_DELETED = 0x4DC014u,
        /// <summary>
        /// Any access, function 0x002.
        /// </summary>
        MOUNTDEV_QUERY_DEVICE_NAME = 0x4D0008u,
        /// <summary>
        /// Any access, function 0x006.
        /// </summary>
        MOUNTDEV_QUERY_STABLE_GUID = 0x4D0018u,
        /// <summary>
        /// Any access, function 0x003.
        /// </summary>
        MOUNTDEV_QUERY_SUGGESTED_LINK_NAME = 0x4D000Cu,
        /// <summary>
        /// Any access, function 0x000.
        /// </summary>
        MOUNTDEV_QUERY_UNIQUE_ID = 0x4D0000u,
        /// <summary>
        /// Mount manager codes use device type 0x6D. This one needs read and write access (0xC014
        /// &gt;&gt; 14 = 3).
        /// </summary>
        MOUNTMGR_AUTO_DL_ASSIGNMENTS = 0x6DC014u,
        /// <summary>
        /// Read and write access, function 0x011.
        /// </summary>
        MOUNTMGR_BOOT_DL_ASSIGNMENT = 0x6DC044u,
        /// <summary>
        /// Read access only, function 0x008.
        /// </summary>
        MOUNTMGR_CHANGE_NOTIFY = 0x6D4020u,
        /// <summary>
        /// Read access only, function 0x00A.
        /// </summary>
        MOUNTMGR_CHECK_UNPROCESSED_VOLUMES = 0x6D4028u,
        /// <summary>
        /// Written with leading zeros, but the value is the same as 0x6DC000.
        /// </summary>
        MOUNTMGR_CREATE_POINT = 0x006DC000u,
        /// <summary>
        /// Read and write access, function 0x001.
        /// </summary>
        MOUNTMGR_DELETE_POINTS = 0x6DC004u,
        /// <summary>
        /// Read and write access, function 0x003.
        /// </summary>
        MOUNTMGR_DELETE_POINTS_DBONLY = 0x6DC00Cu,
        /// <summary>
        /// Read and write access, function 0x009.
        /// </summary>
        MOUNTMGR_KEEP_LINKS_WHEN_OFFLINE = 0x6DC024u,
        /// <summary>
        /// Read and write access, function 0x004.
        /// </summary>
        MOUNTMGR_NEXT_DRIVE_LETTER = 0x6DC010u,
        /// <summary>
        /// Any access, function 0x00F.
        /// </summary>
        MOUNTMGR_QUERY_AUTO_MOUNT = 0x6D003Cu,
        /// <summary>
        /// Any access, function 0x00C.
        /// </summary>
        MOUNTMGR_QUERY_DOS_VOLUME_PATH = 0x6D0030u,
        /// <summary>
        /// Any access, function 0x00D.
        /// </summary>
        MOUNTMGR_QUERY_DOS_VOLUME_PATHS = 0x6D0034u,
        /// <summary>
        /// Any access, function 0x002.
        /// </summary>
        MOUNTMGR_QUERY_POINTS = 0x6D0008u,
        /// <summary>
        /// Read and write access, function 0x00E.
        /// </summary>
        MOUNTMGR_SCRUB_REGISTRY = 0x6DC038u,
        /// <summary>
        /// Read and write access, function 0x010.
        /// </summary>
        MOUNTMGR_SET_AUTO_MOUNT = 0x6DC040u,
        /// <summary>
        /// Read access, function 0x012.
        /// </summary>
        MOUNTMGR_TRACELOG_CACHE = 0x6D4048u,
        /// <summary>
        /// Read access, function 0x00B.
        /// </summary>
        MOUNTMGR_VOLUME_ARRIVAL_NOTIFICATION = 0x6D402Cu,
        /// <summary>
        /// Read and write access, function 0x006.
        /// </summary>
        MOUNTMGR_VOLUME_MOUNT_POINT_CREATED = 0x6DC018u,
        /// <summary>
        /// Read and write access, function 0x007.
        /// </summary>
        MOUNTMGR_VOLUME_MOUNT_POINT_DELETED = 0x6DC01Cu,
        /// <summary>
        /// Mouse device type 0x0F, function 0x001.
        /// </summary>
        MOUSE_INSERT_DATA = 0xF0004u,
        /// <summary>
        /// Mouse device type 0x0F, function 0x000.
        /// </summary>
        MOUSE_QUERY_ATTRIBUTES = 0xF0000u,
        /// <summary>
        /// Device type 0x736D with read and write access, function 0x002.
        /// </summary>
        MPDSM_DEREGISTER = 0x736DC008u,
        /// <summary>
        /// Device type 0x736D with read and write access, function 0x001.
        /// </summary>
        MPDSM_REGISTER = 0x736DC004u,
        /// <summary>
        /// Read and write access in device type 0x04, function 0x40F.
        /// </summary>
        MPIO_PASS_THROUGH_PATH = 0x4D03Cu,
        /// <summary>
        /// Read and write access in device type 0x04, function 0x410; one function step after
        /// MPIO_PASS_THROUGH_PATH.
        /// </summary>
        MPIO_PASS_THROUGH_PATH_DIRECT = 0x4D040u,
        MTP_CUSTOM_COMMAND = 0x3150544Du,
        /// <summary>
        /// NDIS codes use device type 0x17. This one is function 0x005, buffered.
        /// </summary>
        NDIS_ADD_TDI_DEVICE = 0x170014u,
        /// <summary>
        /// Function 0x002, buffered.
        /// </summary>
        NDIS_DO_PNP_OPERATION = 0x170008u,
        /// <summary>
        /// Function 0x004, buffered.
        /// </summary>
        NDIS_ENUMERATE_INTERFACES = 0x170010u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x007.
        /// </summary>
        NDIS_GET_LOG_DATA = 0x17001Eu,
        /// <summary>
        /// Function 0x008, buffered.
        /// </summary>
        NDIS_GET_VERSION = 0x170020u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x001.
        /// </summary>
        NDIS_QUERY_ALL_STATS = 0x170006u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x000.
        /// </summary>
        NDIS_QUERY_GLOBAL_STATS = 0x170002u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT, function 0x003.
        /// </summary>
        NDIS_QUERY_SELECTED_STATS = 0x17000Eu,
        /// <summary> Reports notification of som device-specific event. </summary>
        NOTIFY_SWITCH_EVENT = 0x294100u,
        /// <summary>
        /// This value equals INTERNAL_PARALLEL_CONNECT_INTERRUPT (0x160034).
        /// </summary>
        PAR_ECP_HOST_RECOVERY = 0x160034u,
        /// <summary> Returns the UCHAR that represents the default modes of a parallel device. </summary>
        PAR_GET_DEFAULT_MODES = 0x160028u,
        /// <summary>
        /// Function 0x009 of the parallel device type.
        /// </summary>
        PAR_GET_DEVICE_CAPS = 0x160024u,
        /// <summary>
        /// This value equals INTERNAL_PARALLEL_DISCONNECT_INTERRUPT (0x160038).
        /// </summary>
        PAR_GET_READ_ADDRESS = 0x160038u,
        /// <summary>
        /// This value equals INTERNAL_RELEASE_PARALLEL_PORT_INFO (0x16003C).
        /// </summary>
        PAR_GET_WRITE_ADDRESS = 0x16003Cu,
        /// <summary>
        /// This value equals INTERNAL_GET_PARALLEL_PNP_INFO (0x160054).
        /// </summary>
        PAR_IS_PORT_FREE = 0x160054u,
        /// <summary>
        /// This value equals INTERNAL_PARALLEL_PORT_ALLOCATE (0x16002C).
        /// </summary>
        PAR_PING = 0x16002Cu,
        /// <summary>
        /// Function 0x003 of the parallel device type.
        /// </summary>
        PAR_QUERY_DEVICE_ID = 0x16000Cu,
        /// <summary>
        /// Function 0x004; it sits right after PAR_QUERY_DEVICE_ID.
        /// </summary>
        PAR_QUERY_DEVICE_ID_SIZE = 0x160010u,
        /// <summary> Retrieves information about a pre-selected parallel device. </summary>
        PAR_QUERY_INFORMATION = 0x160004u,
        /// <summary>
        /// This value equals INTERNAL_INIT_1284_3_BUS (0x160058).
        /// </summary>
        PAR_QUERY_LOCATION = 0x160058u,
        /// <summary>
        /// This value equals INTERNAL_GET_PARALLEL_PORT_INFO (0x160030).
        /// </summary>
        PAR_QUERY_RAW_DEVICE_ID = 0x160030u,
        /// <summary> Sets information about a parallel device. </summary>
        PAR_SET_INFORMATION = 0x160008u,
        /// <summary>
        /// Function 0x008 of the parallel device type.
        /// </summary>
        PAR_SET_READ_ADDRESS = 0x160020u,
        /// <summary>
        /// Function 0x007 of the parallel device type.
        /// </summary>
        PAR_SET_WRITE_ADDRESS = 0x16001Cu,
        /// <summary>
        /// This value equals INTERNAL_PARALLEL_CLEAR_CHIP_MODE (0x160050).
        /// </summary>
        PAR_TEST = 0x160050u,
        /// <summary>
        /// Device type 0x04 with write access (0xAF08 &gt;&gt; 14 = 2), function 0xBC2.
        /// </summary>
        PCMCIA_HIDE_DEVICE = 0x04AF08u,
        /// <summary>
        /// Write access, function 0xBC3.
        /// </summary>
        PCMCIA_REVEAL_DEVICE = 0x04AF0Cu,
        /// <summary>
        /// Network device type 0x12, function 0x016, buffered.
        /// </summary>
        PF_SET_EXTENSION_POINTER = 0x128058u,
        /// <summary>
        /// Device type 0x45, any access, function 0x000.
        /// </summary>
        PMI_GET_CAPABILITIES = 0x454000u,
        /// <summary>
        /// Any access, function 0x001.
        /// </summary>
        PMI_GET_CONFIGURATION = 0x454004u,
        /// <summary>
        /// Any access, function 0x003.
        /// </summary>
        PMI_GET_MEASUREMENT = 0x45400Cu,
        /// <summary>
        /// Read and write access, function 0x004.
        /// </summary>
        PMI_REGISTER_EVENT_NOTIFY = 0x45C010u,
        /// <summary>
        /// Write access, function 0x002.
        /// </summary>
        PMI_SET_CONFIGURATION = 0x458008u,
        /// <summary>
        /// Power device type 0x29, function 0x000.
        /// </summary>
        QUERY_DEVICE_POWER_STATE = 0x294000u,
        /// <summary>
        /// Power device type 0x29, function 0x030.
        /// </summary>
        QUERY_LID = 0x2940C0u,
        /// <summary>
        /// Function 0x803 of device type 0x8000.
        /// </summary>
        READ_REGISTERS = 0x8000200Cu,
        /// <summary>
        /// METHOD_NEITHER in device type 0x14, function 0x063.
        /// </summary>
        REDIR_QUERY_PATH = 0x14018Fu,
        /// <summary>
        /// METHOD_NEITHER in device type 0x14, function 0x064.
        /// </summary>
        REDIR_QUERY_PATH_EX = 0x140193u,
        /// <summary>
        /// Function 0x807 of device type 0x8000.
        /// </summary>
        RESET_PIPE = 0x8000201Cu,
        /// <summary>
        /// Write access in device type 0x29, function 0x022.
        /// </summary>
        RUN_ACTIVE_COOLING_METHOD = 0x298088u,
        /// <summary>
        /// Device type 0x19 with METHOD_OUT_DIRECT (low bits 2).
        /// </summary>
        SCSISCAN_CMD = 0x190012u,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x008.
        /// </summary>
        SCSISCAN_GET_INFO = 0x190022u,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x005.
        /// </summary>
        SCSISCAN_LOCKDEVICE = 0x190016u,
        /// <summary>
        /// Buffered, function 0x007.
        /// </summary>
        SCSISCAN_SET_TIMEOUT = 0x19001Cu,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x006.
        /// </summary>
        SCSISCAN_UNLOCKDEVICE = 0x19001Au,
        /// <summary>
        /// Device type 0x1B, shared with the SERIAL_* codes, with METHOD_IN_DIRECT (low bits 1).
        /// </summary>
        SCSI_EXECUTE_IN = 0x1B0011u,
        /// <summary>
        /// Device type 0x1B with METHOD_NEITHER (low bits 3).
        /// </summary>
        SCSI_EXECUTE_NONE = 0x1B0013u,
        /// <summary>
        /// Device type 0x1B with METHOD_OUT_DIRECT (low bits 2).
        /// </summary>
        SCSI_EXECUTE_OUT = 0x1B0012u,
        /// <summary>
        /// Device type 0x04, any access, function 0x409.
        /// </summary>
        SCSI_FREE_DUMP_POINTERS = 0x41024u,
        /// <summary>
        /// Function 0x406.
        /// </summary>
        SCSI_GET_ADDRESS = 0x41018u,
        /// <summary>
        /// Function 0x404.
        /// </summary>
        SCSI_GET_CAPABILITIES = 0x41010u,
        /// <summary>
        /// Function 0x408.
        /// </summary>
        SCSI_GET_DUMP_POINTERS = 0x41020u,
        /// <summary>
        /// Function 0x403.
        /// </summary>
        SCSI_GET_INQUIRY_DATA = 0x4100Cu,
        /// <summary>
        /// Read and write access, function 0x402.
        /// </summary>
        SCSI_MINIPORT = 0x4D008u,
        /// <summary>
        /// This value lies in device type 0x1B, the same as the serial codes, so the numbers alone
        /// do not keep SMART and serial requests apart. The target device does.
        /// </summary>
        SCSI_MINIPORT_DISABLE_SMART = 0x1B0505u,
        /// <summary>
        /// Function 0x141 of device type 0x1B.
        /// </summary>
        SCSI_MINIPORT_ENABLE_DISABLE_AUTOSAVE = 0x1B0507u,
        /// <summary>
        /// Function 0x142 of device type 0x1B.
        /// </summary>
        SCSI_MINIPORT_ENABLE_DISABLE_AUTO_OFFLINE = 0x1B050Au,
        /// <summary>
        /// Function 0x141, buffered. It shares its function number with ENABLE_DISABLE_AUTOSAVE,
        /// which uses a different method.
        /// </summary>
        SCSI_MINIPORT_ENABLE_SMART = 0x1B0504u,
        /// <summary>
        /// Function 0x142 with METHOD_IN_DIRECT.
        /// </summary>
        SCSI_MINIPORT_EXECUTE_OFFLINE_DIAGS = 0x1B0509u,
        /// <summary>
        /// Function 0x140 with METHOD_IN_DIRECT.
        /// </summary>
        SCSI_MINIPORT_IDENTIFY = 0x1B0501u,
        /// <summary>
        /// Function 0x148 with METHOD_IN_DIRECT.
        /// </summary>
        SCSI_MINIPORT_NOT_CLUSTER_CAPABLE = 0x1B0521u,
        /// <summary>
        /// Function 0x148, buffered.
        /// </summary>
        SCSI_MINIPORT_NOT_QUORUM_CAPABLE = 0x1B0520u,
        /// <summary>
        /// Function 0x180, buffered.
        /// </summary>
        SCSI_MINIPORT_NVCACHE = 0x1B0600u,
        /// <summary>
        /// Function 0x140 with METHOD_OUT_DIRECT.
        /// </summary>
        SCSI_MINIPORT_READ_SMART_ATTRIBS = 0x1B0502u,
        /// <summary>
        /// Function 0x142 with METHOD_NEITHER.
        /// </summary>
        SCSI_MINIPORT_READ_SMART_LOG = 0x1B050Bu,
        /// <summary>
        /// Function 0x140 with METHOD_NEITHER.
        /// </summary>
        SCSI_MINIPORT_READ_SMART_THRESHOLDS = 0x1B0503u,
        /// <summary>
        /// Function 0x141 with METHOD_OUT_DIRECT.
        /// </summary>
        SCSI_MINIPORT_RETURN_STATUS = 0x1B0506u,
        /// <summary>
        /// Function 0x142, buffered.
        /// </summary>
        SCSI_MINIPORT_SAVE_ATTRIBUTE_VALUES = 0x1B0508u,
        /// <summary>
        /// Function 0x140, buffered.
        /// </summary>
        SCSI_MINIPORT_SMART_VERSION = 0x1B0500u,
        /// <summary>
        /// Function 0x143, buffered.
        /// </summary>
        SCSI_MINIPORT_WRITE_SMART_LOG = 0x1B050Cu,
        /// <summary>
        /// Read and write access in device type 0x04, function 0x401, buffered: the data is copied
        /// through the system buffer.
        /// </summary>
        SCSI_PASS_THROUGH = 0x4d004u,
        /// <summary>
        /// Function 0x405 with the same access. The data buffer is addressed directly rather than
        /// copied.
        /// </summary>
        SCSI_PASS_THROUGH_DIRECT = 0x4d014u,
        /// <summary>
        /// Any access in device type 0x04, function 0x407.
        /// </summary>
        SCSI_RESCAN_BUS = 0x4101Cu,
        /// <summary>
        /// METHOD_NEITHER in device type 0x04, function 0x01C.
        /// </summary>
        SD_SUBMIT_REQUEST = 0x43073u,
        /// <summary>
        /// Function 0x809 of device type 0x8000.
        /// </summary>
        SEND_USB_REQUEST = 0x80002024u,
        /// <summary>
        /// Serial enumerator device type 0x37, function 0x080.
        /// </summary>
        SERENUM_EXPOSE_HARDWARE = 0x370200u,
        /// <summary>
        /// Function 0x083.
        /// </summary>
        SERENUM_GET_PORT_NAME = 0x37020Cu,
        /// <summary>
        /// Function 0x082.
        /// </summary>
        SERENUM_PORT_DESC = 0x370208u,
        /// <summary>
        /// Function 0x081.
        /// </summary>
        SERENUM_REMOVE_HARDWARE = 0x370204u,
        /// <summary>
        /// Serial device type 0x1B, function 0x024.
        /// </summary>
        SERIAL_CLEAR_STATS = 0x1B0090u,
        /// <summary>
        /// Function 0x00A.
        /// </summary>
        SERIAL_CLR_DTR = 0x1B0028u,
        /// <summary>
        /// Function 0x00D.
        /// </summary>
        SERIAL_CLR_RTS = 0x1B0034u,
        /// <summary>
        /// Function 0x020.
        /// </summary>
        SERIAL_CONFIG_SIZE = 0x1B0080u,
        /// <summary>
        /// Function 0x014.
        /// </summary>
        SERIAL_GET_BAUD_RATE = 0x1B0050u,
        /// <summary>
        /// Function 0x016.
        /// </summary>
        SERIAL_GET_CHARS = 0x1B0058u,
        /// <summary>
        /// Function 0x021.
        /// </summary>
        SERIAL_GET_COMMCONFIG = 0x1B0084u,
        /// <summary>
        /// Function 0x01B.
        /// </summary>
        SERIAL_GET_COMMSTATUS = 0x1B006Cu,
        /// <summary>
        /// Function 0x01E.
        /// </summary>
        SERIAL_GET_DTRRTS = 0x1B0078u,
        /// <summary>
        /// Function 0x018.
        /// </summary>
        SERIAL_GET_HANDFLOW = 0x1B0060u,
        /// <summary>
        /// Function 0x015.
        /// </summary>
        SERIAL_GET_LINE_CONTROL = 0x1B0054u,
        /// <summary>
        /// Function 0x01A.
        /// </summary>
        SERIAL_GET_MODEMSTATUS = 0x1B0068u,
        /// <summary>
        /// Function 0x025.
        /// </summary>
        SERIAL_GET_MODEM_CONTROL = 0x1B0094u,
        /// <summary>
        /// Function 0x01D.
        /// </summary>
        SERIAL_GET_PROPERTIES = 0x1B0074u,
        /// <summary>
        /// Function 0x023.
        /// </summary>
        SERIAL_GET_STATS = 0x1B008Cu,
        /// <summary>
        /// Function 0x008.
        /// </summary>
        SERIAL_GET_TIMEOUTS = 0x1B0020u,
        /// <summary>
        /// Function 0x010.
        /// </summary>
        SERIAL_GET_WAIT_MASK = 0x1B0040u,
        /// <summary>
        /// Function 0x006.
        /// </summary>
        SERIAL_IMMEDIATE_CHAR = 0x1B0018u,
        /// <summary>
        /// This value equals SERIAL_SET_LINE_CONTROL (0x1B000C).
        /// </summary>
        SERIAL_INTERNAL_BASIC_SETTINGS = 0x1B000Cu,
        /// <summary>
        /// This value equals SERIAL_SET_QUEUE_SIZE (0x1B0008).
        /// </summary>
        SERIAL_INTERNAL_CANCEL_WAIT_WAKE = 0x1B0008u,
        /// <summary>
        /// This value equals SERIAL_SET_BAUD_RATE (0x1B0004).
        /// </summary>
        SERIAL_INTERNAL_DO_WAIT_WAKE = 0x1B0004u,
        /// <summary>
        /// This value equals SERIAL_SET_BREAK_ON (0x1B0010).
        /// </summary>
        SERIAL_INTERNAL_RESTORE_SETTINGS = 0x1B0010u,
        /// <summary>
        /// Function 0x01F.
        /// </summary>
        SERIAL_LSRMST_INSERT = 0x1B007Cu,
        /// <summary>
        /// Function 0x013.
        /// </summary>
        SERIAL_PURGE = 0x1B004Cu,
        /// <summary>
        /// Function 0x00B.
        /// </summary>
        SERIAL_RESET_DEVICE = 0x1B002Cu,
        /// <summary>
        /// Function 0x001; it shares its value with SERIAL_INTERNAL_DO_WAIT_WAKE.
        /// </summary>
        SERIAL_SET_BAUD_RATE = 0x1B0004u,
        /// <summary>
        /// Function 0x005.
        /// </summary>
        SERIAL_SET_BREAK_OFF = 0x1B0014u,
        /// <summary>
        /// Function 0x004; it shares its value with SERIAL_INTERNAL_RESTORE_SETTINGS.
        /// </summary>
        SERIAL_SET_BREAK_ON = 0x1B0010u,
        /// <summary>
        /// Function 0x017.
        /// </summary>
        SERIAL_SET_CHARS = 0x1B005Cu,
        /// <summary>
        /// Function 0x022.
        /// </summary>
        SERIAL_SET_COMMCONFIG = 0x1B0088u,
        /// <summary>
        /// Function 0x009.
        /// </summary>
        SERIAL_SET_DTR = 0x1B0024u,
        /// <summary>
        /// Function 0x027.
        /// </summary>
        SERIAL_SET_FIFO_CONTROL = 0x1B009Cu,
        /// <summary>
        /// Function 0x019.
        /// </summary>
        SERIAL_SET_HANDFLOW = 0x1B0064u,
        /// <summary>
        /// Function 0x003; it shares its value with SERIAL_INTERNAL_BASIC_SETTINGS.
        /// </summary>
        SERIAL_SET_LINE_CONTROL = 0x1B000Cu,
        /// <summary>
        /// Function 0x026.
        /// </summary>
        SERIAL_SET_MODEM_CONTROL = 0x1B0098u,
        /// <summary>
        /// Function 0x002; it shares its value with SERIAL_INTERNAL_CANCEL_WAIT_WAKE.
        /// </summary>
        SERIAL_SET_QUEUE_SIZE = 0x1B0008u,
        /// <summary>
        /// Function 0x00C.
        /// </summary>
        SERIAL_SET_RTS = 0x1B0030u,
        /// <summary>
        /// Function 0x007.
        /// </summary>
        SERIAL_SET_TIMEOUTS = 0x1B001Cu,
        /// <summary>
        /// Function 0x011.
        /// </summary>
        SERIAL_SET_WAIT_MASK = 0x1B0044u,
        /// <summary>
        /// Function 0x00E.
        /// </summary>
        SERIAL_SET_XOFF = 0x1B0038u,
        /// <summary>
        /// Function 0x00F.
        /// </summary>
        SERIAL_SET_XON = 0x1B003Cu,
        /// <summary>
        /// Function 0x012.
        /// </summary>
        SERIAL_WAIT_ON_MASK = 0x1B0048u,
        /// <summary>
        /// Function 0x01C.
        /// </summary>
        SERIAL_XOFF_COUNTER = 0x1B0070u,
        /// <summary>
        /// Write access in power device type 0x29, function 0x001. CANCEL_DEVICE_WAKE is function
        /// 0x002.
        /// </summary>
        SET_DEVICE_WAKE = 0x298004u,
        /// <summary>
        /// HID device type 0x0B, function 0x069, buffered.
        /// </summary>
        SET_NUM_DEVICE_INPUT_BUFFERS = 0xB01A4u,
        /// <summary>
        /// Modem device type 0x2B, function 0x00F.
        /// </summary>
        SET_SERVER_STATE = 0x2B003Cu,
        /// <summary>
        /// Write access in device type 0x29, function 0x070.
        /// </summary>
        SET_SYS_MESSAGE_INDICATOR = 0x2981C0u,
        /// <summary>
        /// Function 0x80B of device type 0x8000.
        /// </summary>
        SET_TIMEOUT = 0x8000202Cu,
        /// <summary>
        /// Disk device type 0x07 with write access (0x9E84 &gt;&gt; 14 = 2), function 0x7A1.
        /// </summary>
        SFFDISK_DEVICE_COMMAND = 0x79E84u,
        /// <summary>
        /// Write access, function 0x7A2.
        /// </summary>
        SFFDISK_DEVICE_PASSWORD = 0x79E88u,
        /// <summary>
        /// Any access, function 0x7A0.
        /// </summary>
        SFFDISK_QUERY_DEVICE_PROTOCOL = 0x71E80u,
        /// <summary>
        /// Smart card device type 0x31, function 0x004.
        /// </summary>
        SMARTCARD_CONFISCATE = 0x310010u,
        /// <summary>
        /// Function 0x006.
        /// </summary>
        SMARTCARD_EJECT = 0x310018u,
        /// <summary>
        /// Function 0x002.
        /// </summary>
        SMARTCARD_GET_ATTRIBUTE = 0x310008u,
        /// <summary>
        /// Function 0x00F.
        /// </summary>
        SMARTCARD_GET_LAST_ERROR = 0x31003Cu,
        /// <summary>
        /// Function 0x010.
        /// </summary>
        SMARTCARD_GET_PERF_CNTR = 0x310040u,
        /// <summary>
        /// Function 0x00E.
        /// </summary>
        SMARTCARD_GET_STATE = 0x310038u,
        /// <summary>
        /// Function 0x00B.
        /// </summary>
        SMARTCARD_IS_ABSENT = 0x31002Cu,
        /// <summary>
        /// Function 0x00A.
        /// </summary>
        SMARTCARD_IS_PRESENT = 0x310028u,
        /// <summary>
        /// Function 0x001.
        /// </summary>
        SMARTCARD_POWER = 0x310004u,
        /// <summary>
        /// Function 0x003.
        /// </summary>
        SMARTCARD_SET_ATTRIBUTE = 0x31000Cu,
        /// <summary>
        /// Function 0x00C.
        /// </summary>
        SMARTCARD_SET_PROTOCOL = 0x310030u,
        /// <summary>
        /// Function 0x007.
        /// </summary>
        SMARTCARD_SWALLOW = 0x31001Cu,
        /// <summary>
        /// Function 0x005.
        /// </summary>
        SMARTCARD_TRANSMIT = 0x310014u,
        /// <summary>
        /// Device type 0x04, the same as GET_TUPLE_DATA, function 0xBBC.
        /// </summary>
        SOCKET_INFORMATION = 0x42EF0u,
        /// <summary>
        /// Storage device type 0x2D with read and write access, function 0x601.
        /// </summary>
        STORAGE_ALLOCATE_BC_STREAM = 0x2DD804u,
        /// <summary>
        /// Set to 1, the same value as CDROM_CURRENT_POSITION and VOLUME_BC_VERSION.
        /// </summary>
        STORAGE_BC_VERSION = 0x1u,
        /// <summary>
        /// Read access, function 0x405.
        /// </summary>
        STORAGE_BREAK_RESERVATION = 0x2D5014u,
        /// <summary>
        /// Any access, function 0x620.
        /// </summary>
        STORAGE_CHECK_PRIORITY_HINT_SUPPORT = 0x2D1880u,
        /// <summary>
        /// Read access, function 0x200. A handle opened without read rights is refused;
        /// STORAGE_CHECK_VERIFY2 below has no access bits for that case.
        /// </summary>
        STORAGE_CHECK_VERIFY = 0x2D4800u,
        /// <summary>
        /// The same function as STORAGE_CHECK_VERIFY but with any access: 0x2D0800 = (0x2D &lt;&lt;
        /// 16) | (0x200 &lt;&lt; 2).
        /// </summary>
        STORAGE_CHECK_VERIFY2 = 0x2D0800u,
        /// <summary>
        /// Any access, function 0x250.
        /// </summary>
        STORAGE_EJECTION_CONTROL = 0x2D0940u,
        /// <summary>
        /// Read access, function 0x202.
        /// </summary>
        STORAGE_EJECT_MEDIA = 0x2D4808u,
        /// <summary>
        /// Read access, function 0x206.
        /// </summary>
        STORAGE_FIND_NEW_DEVICES = 0x2D4818u,
        /// <summary>
        /// Read and write access, function 0x602.
        /// </summary>
        STORAGE_FREE_BC_STREAM = 0x2DD808u,
        /// <summary>
        /// Read access, function 0x600.
        /// </summary>
        STORAGE_GET_BC_PROPERTIES = 0x2D5800u,
        /// <summary>
        /// Any access, function 0x420.
        /// </summary>
        STORAGE_GET_DEVICE_NUMBER = 0x2D1080u,
        /// <summary>
        /// Any access, function 0x305.
        /// </summary>
        STORAGE_GET_HOTPLUG_INFO = 0x2D0C14u,
        /// <summary>
        /// Any access, function 0x304.
        /// </summary>
        STORAGE_GET_MEDIA_SERIAL_NUMBER = 0x2D0C10u,
        /// <summary>
        /// Any access, function 0x300.
        /// </summary>
        STORAGE_GET_MEDIA_TYPES = 0x2D0C00u,
        /// <summary>
        /// Any access, function 0x301.
        /// </summary>
        STORAGE_GET_MEDIA_TYPES_EX = 0x2D0C04u,
        /// <summary>
        /// Read access, function 0x203.
        /// </summary>
        STORAGE_LOAD_MEDIA = 0x2D480Cu,
        /// <summary>
        /// The same function as STORAGE_LOAD_MEDIA but with any access.
        /// </summary>
        STORAGE_LOAD_MEDIA2 = 0x2D080Cu,
        /// <summary>
        /// Write access, function 0x501.
        /// </summary>
        STORAGE_MANAGE_DATA_SET_ATTRIBUTES = 0x2D9404u,
        /// <summary>
        /// Any access, function 0x251.
        /// </summary>
        STORAGE_MCN_CONTROL = 0x2D0944u,
        /// <summary>
        /// Read access, function 0x201.
        /// </summary>
        STORAGE_MEDIA_REMOVAL = 0x2D4804u,
        /// <summary>
        /// Read access, function 0x406.
        /// </summary>
        STORAGE_PERSISTENT_RESERVE_IN = 0x2D5018u,
        /// <summary>
        /// Read and write access, function 0x407.
        /// </summary>
        STORAGE_PERSISTENT_RESERVE_OUT = 0x2DD01Cu,
        /// <summary>
        /// Any access, function 0x440.
        /// </summary>
        STORAGE_PREDICT_FAILURE = 0x2D1100u,
        /// <summary>
        /// Any access, function 0x500: 0x2D1400 = (0x2D &lt;&lt; 16) | (0x500 &lt;&lt; 2).
        /// </summary>
        STORAGE_QUERY_PROPERTY = 0x2D1400u,
        /// <summary>
        /// Read access, function 0x450.
        /// </summary>
        STORAGE_READ_CAPACITY = 0x2D5140u,
        /// <summary>
        /// Read access, function 0x205.
        /// </summary>
        STORAGE_RELEASE = 0x2D4814u,
        /// <summary>
        /// Read access, function 0x204.
        /// </summary>
        STORAGE_RESERVE = 0x2D4810u,
        /// <summary>
        /// Read access, function 0x400.
        /// </summary>
        STORAGE_RESET_BUS = 0x2D5000u,
        /// <summary>
        /// Read access, function 0x401.
        /// </summary>
        STORAGE_RESET_DEVICE = 0x2D5004u,
        /// <summary>
        /// Read and write access, function 0x306.
        /// </summary>
        STORAGE_SET_HOTPLUG_INFO = 0x2DCC18u,
        /// <summary>
        /// Read access, function 0x100.
        /// </summary>
        STORAGE_SET_READ_AHEAD = 0x2D4400u,
        /// <summary>
        /// METHOD_NEITHER with read access in device type 0x2A.
        /// </summary>
        SWENUM_GET_BUS_ID = 0x2A400Bu,
        /// <summary>
        /// This value equals AVC_UPDATE_VIRTUAL_SUBUNIT_INFO (0x2A0000).
        /// </summary>
        SWENUM_INSTALL_INTERFACE = 0x2A0000u,
        /// <summary>
        /// This value equals AVC_REMOVE_VIRTUAL_SUBUNIT_INFO (0x2A0004).
        /// </summary>
        SWENUM_REMOVE_INTERFACE = 0x2A0004u,
        /// <summary>
        /// Tape device type 0x1F with read access, function 0x200.
        /// </summary>
        TAPE_CHECK_VERIFY = 0x1F4800u,
        /// <summary>
        /// Read and write access, function 0x00A.
        /// </summary>
        TAPE_CREATE_PARTITION = 0x1FC028u,
        /// <summary>
        /// Read access, function 0x202.
        /// </summary>
        TAPE_EJECT_MEDIA = 0x1F4808u,
        /// <summary>
        /// Read and write access, function 0x000.
        /// </summary>
        TAPE_ERASE = 0x1FC000u,
        /// <summary> Not implemented. </summary>
        TAPE_FIND_NEW_DEVICES = 0x074818u,
        /// <summary>
        /// Read access, function 0x005.
        /// </summary>
        TAPE_GET_DRIVE_PARAMS = 0x1F4014u,
        /// <summary>
        /// Read access, function 0x007.
        /// </summary>
        TAPE_GET_MEDIA_PARAMS = 0x1F401Cu,
        /// <summary>
        /// Read access, function 0x003.
        /// </summary>
        TAPE_GET_POSITION = 0x1F400Cu,
        /// <summary>
        /// Read access, function 0x009.
        /// </summary>
        TAPE_GET_STATUS = 0x1F4024u,
        /// <summary>
        /// Read access, function 0x203.
        /// </summary>
        TAPE_LOAD_MEDIA = 0x1F480Cu,
        /// <summary>
        /// Read access, function 0x201.
        /// </summary>
        TAPE_MEDIA_REMOVAL = 0x1F4804u,
        /// <summary>
        /// Read access, function 0x001.
        /// </summary>
        TAPE_PREPARE = 0x1F4004u,
        /// <summary>
        /// Read access, function 0x205.
        /// </summary>
        TAPE_RELEASE = 0x1F4814u,
        /// <summary>
        /// Read access, function 0x204.
        /// </summary>
        TAPE_RESERVE = 0x1F4810u,
        /// <summary>
        /// Read and write access, function 0x006.
        /// </summary>
        TAPE_SET_DRIVE_PARAMS = 0x1FC018u,
        /// <summary>
        /// Read access, function 0x008.
        /// </summary>
        TAPE_SET_MEDIA_PARAMS = 0x1F4020u,
        /// <summary>
        /// Read access, function 0x004.
        /// </summary>
        TAPE_SET_POSITION = 0x1F4010u,
        /// <summary>
        /// Read and write access, function 0x002.
        /// </summary>
        TAPE_WRITE_MARKS = 0x1FC008u,
        /// <summary>
        /// Network device type 0x12 with METHOD_NEITHER, function 0x000.
        /// </summary>
        TCP_QUERY_INFORMATION_EX = 0x120003u,
        /// <summary>
        /// TDI device type 0x21, function 0x000, buffered.
        /// </summary>
        TDI_ACCEPT = 0x210000u,
        /// <summary>
        /// Low bits 2, METHOD_OUT_DIRECT.
        /// </summary>
        TDI_ACTION = 0x210036u,
        /// <summary>
        /// Function 0x00B, buffered.
        /// </summary>
        TDI_ASSOCIATE_ADDRESS = 0x21002Cu,
        /// <summary>
        /// Function 0x001, buffered.
        /// </summary>
        TDI_CONNECT = 0x210004u,
        /// <summary>
        /// Function 0x00C, buffered.
        /// </summary>
        TDI_DISASSOCIATE_ADDRESS = 0x210030u,
        /// <summary>
        /// Function 0x002, buffered.
        /// </summary>
        TDI_DISCONNECT = 0x210008u,
        /// <summary>
        /// Function 0x003, buffered.
        /// </summary>
        TDI_LISTEN = 0x21000Cu,
        /// <summary>
        /// Function 0x07F with METHOD_NEITHER: (0x2101FF &gt;&gt; 2) &amp; 0xFFF.
        /// </summary>
        TDI_MAGIC_BULLET = 0x2101FFu,
        /// <summary>
        /// METHOD_NEITHER, function 0x081.
        /// </summary>
        TDI_QUERY_DIRECT_SENDDG_HANDLER = 0x210207u,
        /// <summary>
        /// METHOD_NEITHER, function 0x080.
        /// </summary>
        TDI_QUERY_DIRECT_SEND_HANDLER = 0x210203u,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x004.
        /// </summary>
        TDI_QUERY_INFORMATION = 0x210012u,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x005.
        /// </summary>
        TDI_RECEIVE = 0x210016u,
        /// <summary>
        /// METHOD_OUT_DIRECT, function 0x006.
        /// </summary>
        TDI_RECEIVE_DATAGRAM = 0x21001Au,
        /// <summary>
        /// METHOD_IN_DIRECT, function 0x007.
        /// </summary>
        TDI_SEND = 0x21001Du,
        /// <summary>
        /// METHOD_IN_DIRECT, function 0x008.
        /// </summary>
        TDI_SEND_DATAGRAM = 0x210021u,
        /// <summary>
        /// Function 0x009, buffered.
        /// </summary>
        TDI_SET_EVENT_HANDLER = 0x210024u,
        /// <summary>
        /// METHOD_IN_DIRECT, function 0x00A.
        /// </summary>
        TDI_SET_INFORMATION = 0x210029u,
        /// <summary>
        /// Function 0x00E, buffered.
        /// </summary>
        TDI_TL_IO_CONTROL_ENDPOINT = 0x210038u,
        /// <summary>
        /// Power device type 0x29, function 0x020.
        /// </summary>
        THERMAL_QUERY_INFORMATION = 0x294080u,
        /// <summary>
        /// Write access, function 0x021.
        /// </summary>
        THERMAL_SET_COOLING_POLICY = 0x298084u,
        /// <summary>
        /// USB device type 0x22, function 0x00D.
        /// </summary>
        USBPRINT_GET_1284_ID = 0x220034u,
        /// <summary>
        /// Function 0x00C.
        /// </summary>
        USBPRINT_GET_LPT_STATUS = 0x220030u,
        /// <summary>
        /// Function 0x010.
        /// </summary>
        USBPRINT_SOFT_RESET = 0x220040u,
        /// <summary>
        /// Function 0x00F.
        /// </summary>
        USBPRINT_VENDOR_GET_COMMAND = 0x22003Cu,
        /// <summary>
        /// Function 0x00E.
        /// </summary>
        USBPRINT_VENDOR_SET_COMMAND = 0x220038u,
        /// <summary>
        /// Function 0x101 of device type 0x22.
        /// </summary>
        USB_DIAGNOSTIC_MODE_OFF = 0x220404u,
        /// <summary>
        /// This value equals IEEE1394_API_REQUEST (0x220400).
        /// </summary>
        USB_DIAGNOSTIC_MODE_ON = 0x220400u,
        /// <summary>
        /// Function 0x107.
        /// </summary>
        USB_DIAG_IGNORE_HUBS_OFF = 0x22041Cu,
        /// <summary>
        /// Function 0x106.
        /// </summary>
        USB_DIAG_IGNORE_HUBS_ON = 0x220418u,
        /// <summary>
        /// Function 0x104.
        /// </summary>
        USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION = 0x220410u,
        /// <summary>
        /// Function 0x10F.
        /// </summary>
        USB_GET_HUB_CAPABILITIES = 0x22043Cu,
        /// <summary>
        /// Function 0x114.
        /// </summary>
        USB_GET_HUB_CAPABILITIES_EX = 0x220450u,
        /// <summary>
        /// Function 0x110.
        /// </summary>
        USB_GET_NODE_CONNECTION_ATTRIBUTES = 0x220440u,
        /// <summary>
        /// This value equals INTERNAL_USB_GET_BUS_INFO (0x220420).
        /// </summary>
        USB_GET_NODE_CONNECTION_DRIVERKEY_NAME = 0x220420u,
        /// <summary>
        /// Function 0x103.
        /// </summary>
        USB_GET_NODE_CONNECTION_INFORMATION = 0x22040Cu,
        /// <summary>
        /// Function 0x112.
        /// </summary>
        USB_GET_NODE_CONNECTION_INFORMATION_EX = 0x220448u,
        /// <summary>
        /// Function 0x105.
        /// </summary>
        USB_GET_NODE_CONNECTION_NAME = 0x220414u,
        /// <summary>
        /// This value equals USB_GET_ROOT_HUB_NAME. Which request is meant depends on whether the
        /// handle is a hub or a host controller.
        /// </summary>
        USB_GET_NODE_INFORMATION = 0x220408u,
        /// <summary>
        /// This value equals USB_GET_NODE_INFORMATION (0x220408).
        /// </summary>
        USB_GET_ROOT_HUB_NAME = 0x220408u,
        /// <summary>
        /// Function 0x10C.
        /// </summary>
        USB_HCD_DISABLE_PORT = 0x220430u,
        /// <summary>
        /// Function 0x10D.
        /// </summary>
        USB_HCD_ENABLE_PORT = 0x220434u,
        /// <summary>
        /// Function 0x0FF, one below the 0x100 base of the other hub codes.
        /// </summary>
        USB_HCD_GET_STATS_1 = 0x2203FCu,
        /// <summary>
        /// This value equals INTERNAL_USB_GET_BUSGUID_INFO (0x220428).
        /// </summary>
        USB_HCD_GET_STATS_2 = 0x220428u,
        /// <summary>
        /// Function 0x111.
        /// </summary>
        USB_HUB_CYCLE_PORT = 0x220444u,
        /// <summary>
        /// Function 0x113.
        /// </summary>
        USB_RESET_HUB = 0x22044Cu,
        /// <summary>
        /// Function 0x10E.
        /// </summary>
        USB_USER_REQUEST = 0x220438u,
        /// <summary>
        /// Video device type 0x23, function 0x109.
        /// </summary>
        VIDEO_DISABLE_CURSOR = 0x230424u,
        /// <summary>
        /// Function 0x10F.
        /// </summary>
        VIDEO_DISABLE_POINTER = 0x23043Cu,
        /// <summary>
        /// Function 0x001.
        /// </summary>
        VIDEO_DISABLE_VDM = 0x230004u,
        /// <summary>
        /// Function 0x108.
        /// </summary>
        VIDEO_ENABLE_CURSOR = 0x230420u,
        /// <summary>
        /// Function 0x10E.
        /// </summary>
        VIDEO_ENABLE_POINTER = 0x230438u,
        /// <summary>
        /// Function 0x000.
        /// </summary>
        VIDEO_ENABLE_VDM = 0x230000u,
        /// <summary>
        /// Function 0x006.
        /// </summary>
        VIDEO_ENUM_MONITOR_PDO = 0x230018u,
        /// <summary>
        /// Function 0x119.
        /// </summary>
        VIDEO_FREE_PUBLIC_ACCESS_RANGES = 0x230464u,
        /// <summary>
        /// Function 0x115.
        /// </summary>
        VIDEO_GET_BANK_SELECT_CODE = 0x230454u,
        /// <summary>
        /// Function 0x120.
        /// </summary>
        VIDEO_GET_CHILD_STATE = 0x230480u,
        /// <summary>
        /// Function 0x004.
        /// </summary>
        VIDEO_GET_OUTPUT_DEVICE_POWER_STATE = 0x230010u,
        /// <summary>
        /// Function 0x11C.
        /// </summary>
        VIDEO_GET_POWER_MANAGEMENT = 0x230470u,
        /// <summary>
        /// Function 0x008.
        /// </summary>
        VIDEO_HANDLE_VIDEOPARAMETERS = 0x230020u,
        /// <summary>
        /// Function 0x007.
        /// </summary>
        VIDEO_INIT_Win32K_CALLBACKS = 0x23001Cu,
        /// <summary>
        /// Function 0x009.
        /// </summary>
        VIDEO_IS_VGA_DEVICE = 0x230024u,
        /// <summary>
        /// Function 0x105.
        /// </summary>
        VIDEO_LOAD_AND_SET_FONT = 0x230414u,
        /// <summary>
        /// Function 0x116.
        /// </summary>
        VIDEO_MAP_VIDEO_MEMORY = 0x230458u,
        /// <summary>
        /// Function 0x005.
        /// </summary>
        VIDEO_MONITOR_DEVICE = 0x230014u,
        /// <summary>
        /// Function 0x00B.
        /// </summary>
        VIDEO_PREPARE_FOR_EARECOVERY = 0x23002Cu,
        /// <summary>
        /// Function 0x100.
        /// </summary>
        VIDEO_QUERY_AVAIL_MODES = 0x230400u,
        /// <summary>
        /// Function 0x11A.
        /// </summary>
        VIDEO_QUERY_COLOR_CAPABILITIES = 0x230468u,
        /// <summary>
        /// Function 0x102.
        /// </summary>
        VIDEO_QUERY_CURRENT_MODE = 0x230408u,
        /// <summary>
        /// Function 0x10B.
        /// </summary>
        VIDEO_QUERY_CURSOR_ATTR = 0x23042Cu,
        /// <summary>
        /// Function 0x10D.
        /// </summary>
        VIDEO_QUERY_CURSOR_POSITION = 0x230434u,
        /// <summary>
        /// Function 0x126.
        /// </summary>
        VIDEO_QUERY_DISPLAY_BRIGHTNESS = 0x230498u,
        /// <summary>
        /// Function 0x101; it comes before VIDEO_QUERY_AVAIL_MODES in call order, which is 0x100.
        /// </summary>
        VIDEO_QUERY_NUM_AVAIL_MODES = 0x230404u,
        /// <summary>
        /// Function 0x111.
        /// </summary>
        VIDEO_QUERY_POINTER_ATTR = 0x230444u,
        /// <summary>
        /// Function 0x114.
        /// </summary>
        VIDEO_QUERY_POINTER_CAPABILITIES = 0x230450u,
        /// <summary>
        /// Function 0x113.
        /// </summary>
        VIDEO_QUERY_POINTER_POSITION = 0x23044Cu,
        /// <summary>
        /// Function 0x118.
        /// </summary>
        VIDEO_QUERY_PUBLIC_ACCESS_RANGES = 0x230460u,
        /// <summary>
        /// Function 0x125.
        /// </summary>
        VIDEO_QUERY_SUPPORTED_BRIGHTNESS = 0x230494u,
        /// <summary>
        /// Function 0x002.
        /// </summary>
        VIDEO_REGISTER_VDM = 0x230008u,
        /// <summary>
        /// Function 0x104.
        /// </summary>
        VIDEO_RESET_DEVICE = 0x230410u,
        /// <summary>
        /// Function 0x081.
        /// </summary>
        VIDEO_RESTORE_HARDWARE_STATE = 0x230204u,
        /// <summary>
        /// Function 0x080.
        /// </summary>
        VIDEO_SAVE_HARDWARE_STATE = 0x230200u,
        /// <summary>
        /// Function 0x124.
        /// </summary>
        VIDEO_SET_BANK_POSITION = 0x230490u,
        /// <summary>
        /// Function 0x122.
        /// </summary>
        VIDEO_SET_CHILD_STATE_CONFIGURATION = 0x230488u,
        /// <summary>
        /// Function 0x11F.
        /// </summary>
        VIDEO_SET_COLOR_LUT_DATA = 0x23047Cu,
        /// <summary>
        /// Function 0x107.
        /// </summary>
        VIDEO_SET_COLOR_REGISTERS = 0x23041Cu,
        /// <summary>
        /// Function 0x103.
        /// </summary>
        VIDEO_SET_CURRENT_MODE = 0x23040Cu,
        /// <summary>
        /// Function 0x10A.
        /// </summary>
        VIDEO_SET_CURSOR_ATTR = 0x230428u,
        /// <summary>
        /// Function 0x10C.
        /// </summary>
        VIDEO_SET_CURSOR_POSITION = 0x230430u,
        /// <summary>
        /// Function 0x127.
        /// </summary>
        VIDEO_SET_DISPLAY_BRIGHTNESS = 0x23049Cu,
        /// <summary>
        /// Function 0x003.
        /// </summary>
        VIDEO_SET_OUTPUT_DEVICE_POWER_STATE = 0x23000Cu,
        /// <summary>
        /// Function 0x106.
        /// </summary>
        VIDEO_SET_PALETTE_REGISTERS = 0x230418u,
        /// <summary>
        /// Function 0x110.
        /// </summary>
        VIDEO_SET_POINTER_ATTR = 0x230440u,
        /// <summary>
        /// Function 0x112.
        /// </summary>
        VIDEO_SET_POINTER_POSITION = 0x230448u,
        /// <summary>
        /// Function 0x11B.
        /// </summary>
        VIDEO_SET_POWER_MANAGEMENT = 0x23046Cu,
        /// <summary>
        /// Function 0x11D.
        /// </summary>
        VIDEO_SHARE_VIDEO_MEMORY = 0x230474u,
        /// <summary>
        /// Function 0x123.
        /// </summary>
        VIDEO_SWITCH_DUALVIEW = 0x23048Cu,
        /// <summary>
        /// Function 0x117.
        /// </summary>
        VIDEO_UNMAP_VIDEO_MEMORY = 0x23045Cu,
        /// <summary>
        /// Function 0x11E.
        /// </summary>
        VIDEO_UNSHARE_VIDEO_MEMORY = 0x230478u,
        /// <summary>
        /// Function 0x00A.
        /// </summary>
        VIDEO_USE_DEVICE_IN_SESSION = 0x230028u,
        /// <summary>
        /// Function 0x121.
        /// </summary>
        VIDEO_VALIDATE_CHILD_STATE_CONFIGURATION = 0x230484u,
        /// <summary>
        /// Device type 0x53 with read and write access, function 0x000.
        /// </summary>
        VOLSNAP_FLUSH_AND_HOLD_WRITES = 0x53C000u,
        /// <summary>
        /// Volume device type 0x56 with read and write access, function 0x010.
        /// </summary>
        VOLUME_ALLOCATE_BC_STREAM = 0x56C040u,
        /// <summary>
        /// Set to 1, the same value as STORAGE_BC_VERSION and CDROM_CURRENT_POSITION.
        /// </summary>
        VOLUME_BC_VERSION = 0x1u,
        /// <summary>
        /// Read and write access, function 0x011.
        /// </summary>
        VOLUME_FREE_BC_STREAM = 0x56C044u,
        /// <summary>
        /// Read access, function 0x00F.
        /// </summary>
        VOLUME_GET_BC_PROPERTIES = 0x56403Cu,
        /// <summary>
        /// Any access, function 0x00E.
        /// </summary>
        VOLUME_GET_GPT_ATTRIBUTES = 0x560038u,
        /// <summary>
        /// Any access, function 0x000.
        /// </summary>
        VOLUME_GET_VOLUME_DISK_EXTENTS = 0x560000u,
        /// <summary>
        /// Any access, function 0x00C.
        /// </summary>
        VOLUME_IS_CLUSTERED = 0x560030u,
        /// <summary>
        /// Any access, function 0x012.
        /// </summary>
        VOLUME_IS_DYNAMIC = 0x560048u,
        /// <summary>
        /// Any access, function 0x005.
        /// </summary>
        VOLUME_IS_IO_CAPABLE = 0x560014u,
        /// <summary>
        /// Any access, function 0x004.
        /// </summary>
        VOLUME_IS_OFFLINE = 0x560010u,
        /// <summary>
        /// Any access, function 0x00A.
        /// </summary>
        VOLUME_IS_PARTITION = 0x560028u,
        /// <summary>
        /// Any access, function 0x008.
        /// </summary>
        VOLUME_LOGICAL_TO_PHYSICAL = 0x560020u,
        /// <summary>
        /// Read and write access, function 0x003.
        /// </summary>
        VOLUME_OFFLINE = 0x56C00Cu,
        /// <summary>
        /// Read and write access, function 0x002.
        /// </summary>
        VOLUME_ONLINE = 0x56C008u,
        /// <summary>
        /// Any access, function 0x009.
        /// </summary>
        VOLUME_PHYSICAL_TO_LOGICAL = 0x560024u,
        /// <summary>
        /// Read and write access, function 0x013.
        /// </summary>
        VOLUME_PREPARE_FOR_CRITICAL_IO = 0x56C04Cu,
        /// <summary>
        /// Read and write access, function 0x017.
        /// </summary>
        VOLUME_PREPARE_FOR_SHRINK = 0x56C05Cu,
        /// <summary>
        /// Read access with METHOD_OUT_DIRECT, function 0x014.
        /// </summary>
        VOLUME_QUERY_ALLOCATION_HINT = 0x564052u,
        /// <summary>
        /// Any access, function 0x006.
        /// </summary>
        VOLUME_QUERY_FAILOVER_SET = 0x560018u,
        /// <summary>
        /// Read access, function 0x016.
        /// </summary>
        VOLUME_QUERY_MINIMUM_SHRINK_SIZE = 0x564058u,
        /// <summary>
        /// Any access, function 0x007.
        /// </summary>
        VOLUME_QUERY_VOLUME_NUMBER = 0x56001Cu,
        /// <summary>
        /// Read access with METHOD_OUT_DIRECT, function 0x00B.
        /// </summary>
        VOLUME_READ_PLEX = 0x56402Eu,
        /// <summary>
        /// Any access, function 0x00D.
        /// </summary>
        VOLUME_SET_GPT_ATTRIBUTES = 0x560034u,
        /// <summary>
        /// Any access, function 0x001.
        /// </summary>
        VOLUME_SUPPORTS_ONLINE_OFFLINE = 0x560004u,
        /// <summary>
        /// Any access, function 0x015.
        /// </summary>
        VOLUME_UPDATE_PROPERTIES = 0x560054u,
        /// <summary>
        /// Function 0x802 of device type 0x8000.
        /// </summary>
        WAIT_ON_DEVICE_EVENT = 0x80002008u,
        WMP_DEVICE_CAN_SYNC = 0x32504D57u,
        WMP_METADATA_ROUND_TRIP = 0x31504D57u,
        /// <summary>
        /// Device type 0x40 with read and write access, function 0x042.
        /// </summary>
        WPD_MESSAGE_READWRITE_ACCESS = 0x40C108u,
        /// <summary>
        /// The same function as WPD_MESSAGE_READWRITE_ACCESS but with read access only.
        /// </summary>
        WPD_MESSAGE_READ_ACCESS = 0x404108u,
        /// <summary>
        /// Function 0x804 of device type 0x8000; READ_REGISTERS is function 0x803.
        /// </summary>
        WRITE_REGISTERS = 0x80002010u,
    }
}
