/*
 * Declares interop layouts for USB work on Windows: hub configuration info, USB Request Blocks
 * (URBs) for the USB driver stack with their status codes, user-mode controller request codes and
 * payloads, and two standard USB descriptors. Each request struct starts with URB_HEADER, whose
 * Length and Function tell the stack which variant follows. Transfer-style requests carry a
 * URB_HCD_AREA after their buffer fields, and each control request puts 8 bytes where
 * URB_CONTROL_TRANSFER keeps its setup packet. Handles flow between the structs: selecting a
 * configuration fills in pipe and configuration handles, and later transfer, pipe and interface
 * requests pass those handles back.
 */
using System.Native.DeviceManagement.Usb.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb.Headers
{
    #region UsbHub

    /// <summary>
    /// Uses default packing, unlike the URB structs, so fields align by the platform's natural
    /// rules. The three USB_ID_STRING members carry the hub's hardware IDs, compatible IDs and
    /// device description.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct HUB_DEVICE_CONFIG_INFO
    {
        public uint Version;
        public int Length;
        public USB_HUB_CAP_FLAGS HubFlags;
        public USB_ID_STRING HardwareIds;
        public USB_ID_STRING CompatibleIds;
        public USB_ID_STRING DeviceDescription;
    }

    #endregion //UsbHub

    #region UsbDevice

    /// <summary>
    /// Mirrors the SuperSpeed endpoint companion descriptor that follows an endpoint descriptor on
    /// USB 3 devices. MaxBurst is one less than the packets per burst (0 means one packet), and
    /// BytesPerInterval is the number of bytes a periodic endpoint moves per service interval.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    struct SS_ENDPOINT_COMPANION_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        byte MaxBurst;
        byte Attributes;
        ushort BytesPerInterval;
    }

    #endregion

    #region URB

    /*
     * Windows URB Headers
     */

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_BULK_OR_INTERRUPT_TRANSFER
    {
        public URB_HEADER Hdr;
        /// <summary>
        /// Takes the handle the stack wrote into USBD_PIPE_INFORMATION.PipeHandle when the
        /// configuration or interface was selected.
        /// </summary>
        public System.IntPtr PipeHandle;
        public uint TransferFlags;
        /// <summary>
        /// Gives the bytes available at TransferBuffer. On completion the stack writes back the
        /// count actually moved, so a 64-byte request that receives 13 bytes leaves 13 here.
        /// </summary>
        public int TransferBufferLength;
        public IntPtr TransferBuffer;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";
        public IntPtr UrbLink;
        public URB_HCD_AREA hca;
    }

    /// <summary>
    /// Targets the default control pipe, so it has no pipe handle. Reserved and Reserved0 fill that
    /// slot and the flags slot, which keeps TransferBufferLength onward at the same offsets as in
    /// URB_CONTROL_TRANSFER.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_DESCRIPTOR_REQUEST
    {
        public URB_HEADER Hdr;
        public IntPtr Reserved;
        public uint Reserved0;

        public int TransferBufferLength;
        public IntPtr TransferBuffer; // PVOID TransferBuffer;

        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";
        public IntPtr UrbLink;
        public URB_HCD_AREA hca;

        /// <summary>
        /// These 8 bytes fill the setup-packet slot. Index and DescriptorType form wValue, with the
        /// index in the low byte and the type in the high byte, and LanguageId is wIndex. For
        /// example, string descriptor 2 in US English gives Index 2, DescriptorType 3 and
        /// LanguageId 0x0409.
        /// </summary>
        public ushort Reserved1;
        public byte Index;
        public byte DescriptorType;
        public ushort LanguageId;
        public ushort Reserved2;
    }

    /// <summary>
    /// Sets or clears a feature with no data stage. Its reserved fields therefore stand where
    /// URB_CONTROL_TRANSFER has pipe, flags, length, buffer and MDL, keeping UrbLink and hca at
    /// matching offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_FEATURE_REQUEST
    {
        public URB_HEADER Hdr;
        public IntPtr Reserved;
        public uint Reserved2;
        public uint Reserved3;
        public IntPtr Reserved4;
        public IntPtr Reserved5;

        public IntPtr UrbLink;

        public URB_HCD_AREA hca;
        public ushort Reserved0;
        /// <summary>
        /// FeatureSelector and Index sit in the wValue and wIndex positions. Index names the
        /// interface or endpoint concerned, for example 0x81 when halting IN endpoint 1.
        /// </summary>
        public ushort FeatureSelector;
        public ushort Index;
        public ushort Reserved1;
    }

    /// <summary>
    /// Reads the active configuration value, which the device returns as one byte (0 when
    /// unconfigured). The trailing 8 reserved bytes occupy the setup-packet slot, which the stack
    /// fills itself.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_GET_CONFIGURATION_REQUEST
    {
        public URB_HEADER Hdr;
        public IntPtr Reserved;
        public uint Reserved0;
        public uint TransferBufferLength;
        public IntPtr TransferBuffer; // PVOID TransferBuffer;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";
        public IntPtr UrbLink;
        public URB_HCD_AREA hca;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Reserved1;
    }

    /// <summary>
    /// Reads the alternate setting of the interface named in Interface, returned as one byte.
    /// Reserved1 (4 bytes), Interface and Reserved2 add up to the 8-byte setup slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_GET_INTERFACE_REQUEST
    {
        public URB_HEADER Hdr;
        public IntPtr Reserved;
        public uint Reserved0;
        public uint TransferBufferLength;
        public IntPtr TransferBuffer; // PVOID TransferBuffer;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";
        public IntPtr UrbLink;
        public URB_HCD_AREA hca;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Reserved1;
        public ushort Interface;
        public ushort Reserved2;
    }

    /// <summary>
    /// Reads the 2-byte status of the device, interface or endpoint chosen by Index, which is 0
    /// when the recipient is the device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_GET_STATUS_REQUEST
    {
        public URB_HEADER Hdr;

        public IntPtr Reserved;
        public uint Reserved0;

        public uint TransferBufferLength;
        public IntPtr TransferBuffer; // &UsbStatus /* this is an OUTPUT param ! */;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";

        public IntPtr UrbLink;
        public URB_HCD_AREA hca;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Reserved1;
        public ushort Index;
        public ushort Reserved2;
    }

    /// <summary>
    /// Sends a generic control transfer on a pipe. The caller supplies the whole 8-byte setup
    /// packet (request type, request, wValue, wIndex, wLength), which the specialised control URBs
    /// above replace with named fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_TRANSFER
    {
        public URB_HEADER Hdr;
        public System.IntPtr PipeHandle;
#pragma warning disable CS0169 // Field is never used
        public uint TransferFlags;
        public uint TransferBufferLength;

        public IntPtr TransferBuffer; // PVOID TransferBuffer;

        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";
        public IntPtr UrbLink;
        public URB_HCD_AREA hca;

        /// <summary>
        /// Is a managed array the caller allocates. For a request for the 18-byte device descriptor
        /// it would hold 0x80, 0x06, 0x00, 0x01, 0x00, 0x00, 0x12, 0x00.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] SetupPacket;
#pragma warning restore CS0169 // Field is never used
    }

    /// <summary>
    /// RequestTypeReservedBits, Request, Value and Index take the first six setup-packet bytes. The
    /// length comes from TransferBufferLength, so Reserved1 fills the wLength position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_CONTROL_VENDOR_OR_CLASS_REQUEST
    {
        public URB_HEADER Hdr;
        public IntPtr Reserved;
        public uint TransferFlags;
        public uint TransferBufferLength;
        public IntPtr TransferBuffer; // PVOID TransferBuffer;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";

        public IntPtr UrbLink;

        public URB_HCD_AREA hca;
        public byte RequestTypeReservedBits;
        public byte Request;
        public ushort Value;
        public ushort Index;
        public ushort Reserved1;
    }

    /// <summary>
    /// Holds only a header: the request is defined entirely by Hdr.Function, and its outcome comes
    /// back in Hdr.Status.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_FRAME_LENGTH_CONTROL
    {
        public URB_HEADER Hdr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_GET_CURRENT_FRAME_NUMBER
    {
        public URB_HEADER Hdr;
        /// <summary>
        /// Is an output holding the bus frame counter at completion, for example as a base when
        /// picking StartFrame for an isochronous transfer.
        /// </summary>
        public uint FrameNumber;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_GET_FRAME_LENGTH
    {
        public URB_HEADER Hdr;
        /// <summary>
        /// Both fields are outputs: the current frame length and the frame number it was read in.
        /// </summary>
        public int FrameLength;
        public uint FrameNumber;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_HCD_AREA
    {
        /// <summary>
        /// Is scratch space for the host controller driver: 8 pointer-sized slots, which is 32
        /// bytes in a 32-bit process and 64 in a 64-bit one. It therefore shifts every field that
        /// follows it in the enclosing URB.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public IntPtr[] Reserved8;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_HEADER
    {
        /// <summary>
        /// Length holds the byte size of the whole URB that embeds this header, and Function holds
        /// the URB function code. The stack writes Status on completion.
        /// </summary>
        public ushort Length;
        public ushort Function;
        public USBD_STATUS Status;
        public IntPtr UsbdDeviceHandle; // *WARN This field is reserved for USBD use. Do not attempt to change its value.
        public uint UsbdFlags; // *WARN This field is reserved for internal USBD use. Do not attempt to change its value.
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_ISOCH_TRANSFER
    {
        public URB_HEADER Hdr;
        public System.IntPtr PipeHandle;
        public uint TransferFlags;

        public int TransferBufferLength;
        public IntPtr TransferBuffer;
        public IntPtr TransferBufferMDL; // IntPtr MDL "not passed in this release";

        public IntPtr UrbLink;
        public URB_HCD_AREA hca;

        /// <summary>
        /// Selects the bus frame for the first packet, for example a later frame than the one
        /// URB_GET_CURRENT_FRAME_NUMBER reports. An unusable frame comes back as BAD_START_FRAME.
        /// </summary>
        public uint StartFrame;

        /// <summary>
        /// NumberOfPackets counts the IsoPacket entries, and ErrorCount is set on completion to the
        /// number of packets that failed.
        /// </summary>
        public uint NumberOfPackets;
        public uint ErrorCount;

        /// <summary>
        /// Is declared with one element, but the native request holds NumberOfPackets entries back
        /// to back. For 8 packets the buffer needs 7 more entries after this one, and the marshaler
        /// copies only the first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public USB_ISO_PACKET_DESCRIPTOR[] IsoPacket; // ElementFormat[1] = (uint,ushort,ushort)
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_PIPE_REQUEST
    {
        /// <summary>
        /// Names a pipe for an operation that Hdr.Function selects.
        /// </summary>
        public URB_HEADER Hdr;
        public System.IntPtr PipeHandle; // *WARN This field is reserved for USBD use. Do not attempt to change its value.
        public uint Reserved; // *WARN This field is reserved for USBD use. Do not attempt to change its value.
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_SELECT_CONFIGURATION
    {
        public URB_HEADER Hdr;
        /// <summary>
        /// Pointer to the configuration descriptor to select.
        /// </summary>
        public System.IntPtr ConfigurationDescriptor;
        public System.IntPtr ConfigurationHandle; // *WARN This field is reserved for USBD use. Do not attempt to change its value.
        /// <summary>
        /// Is the first of one USBD_INTERFACE_INFORMATION per interface. The others follow in the
        /// same native buffer, each sized by its own Length, so the whole request is larger than
        /// this struct.
        /// </summary>
        public USBD_INTERFACE_INFORMATION Interface;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_SELECT_INTERFACE
    {
        public URB_HEADER Hdr;
        public IntPtr ConfigurationHandle; // *WARN This field is reserved for USBD use. Do not attempt to change its value.
        /// <summary>
        /// Uses the ConfigurationHandle returned by URB_SELECT_CONFIGURATION, and Interface names
        /// the interface and alternate setting to switch to.
        /// </summary>
        public USBD_INTERFACE_INFORMATION Interface;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct URB_SET_FRAME_LENGTH
    {
        public URB_HEADER Hdr;
        /// <summary>
        /// Is signed, so it can shorten or lengthen the frame.
        /// </summary>
        public int FrameLengthDelta;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct USBD_INTERFACE_INFORMATION
    {
        //
        // Interface information fields:
        //

        public ushort Length;           // sizeof(USBD_INTERFACE_INFORMATION) + (NumberOfPipes-1)*sizeof(USBD_PIPE_INFORMATION)

        public byte InterfaceNumber;      // 0-based
        public byte AlternateSetting;     // 0-based

        //
        // USB Class, SubClass and Protocol Codes assigned by the USB.org
        //

        public byte Class;
        public byte SubClass;
        public byte Protocol;

        public byte Reserved;

        public System.IntPtr InterfaceHandle; // USBD_INTERFACE_HANDLE;

        //
        // Number of pipes contained in the array below
        //

        public uint NumberOfPipes;

        /// <summary>
        /// Only Pipes[0] is marshaled. With NumberOfPipes set to 3, Pipes[1] and Pipes[2] lie right
        /// after this struct in native memory and must be read by offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public USBD_PIPE_INFORMATION[] Pipes; // USBD_PIPE_INFORMATION Pipes[1];
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct USBD_PIPE_INFORMATION
    {
        //
        // Interface information fields:
        // ***INPUT
        //

        public ushort MaximumPacketSize;
        /// <summary>
        /// Bit 7 of EndpointAddress marks an IN endpoint and the low 4 bits give the endpoint
        /// number, so 0x82 is IN endpoint 2. Interval is the polling interval from the endpoint
        /// descriptor.
        /// </summary>
        public byte EndpointAddress;
        public byte Interval;
        public USBD_PIPE_TYPE PipeType;

        //
        // Pipe information fields:
        //
        // ***OUTPUT
        //

        public System.IntPtr PipeHandle; // USBD_PIPE_HANDLE;

        //
        // PipeFlags:
        // ***INPUT/OUTPUT
        //
        public int MaximumTransferSize;
        public uint PipeFlags;
    }

    /// <summary>
    /// Values 0 to 3 follow the two transfer-type bits of an endpoint descriptor's attributes, so
    /// (attributes &amp; 3) == 2 maps to UsbdPipeTypeBulk.
    /// </summary>
    enum USBD_PIPE_TYPE
    {
        UsbdPipeTypeControl,
        UsbdPipeTypeIsochronous,
        UsbdPipeTypeBulk,
        UsbdPipeTypeInterrupt
    }

    // URB Function and Status codes, etc...
    enum USBD_STATUS : uint
    {
        /// <summary>
        /// Read as a signed 32-bit value: SUCCESS is 0, PENDING sets only bit 30, and every failure
        /// sets the top bit, so (int)status &lt; 0 detects any error. Codes starting 0xC also set
        /// bit 30 (STALL_PID is 0xC0000004), while request errors such as INVALID_PARAMETER
        /// (0x80000300) do not.
        /// </summary>
        SUCCESS = 0x00000000u,
        PENDING = 0x40000000u,
        CRC = 0xc0000001u,
        BTSTUFF = 0xc0000002u,
        DATA_TOGGLE_MISMATCH = 0xc0000003,
        STALL_PID = 0xc0000004,
        DEV_NOT_RESPONDING = 0xc0000005,
        PID_CHECK_FAILURE = 0xc0000006,
        UNEXPECTED_PID = 0xc0000007,
        DATA_OVERRUN = 0xc0000008,
        DATA_UNDERRUN = 0xc0000009,
        RESERVED1 = 0xc000000a,
        RESERVED2 = 0xc000000b,
        BUFFER_OVERRUN = 0xc000000c,
        BUFFER_UNDERRUN = 0xc000000d,
        NOT_ACCESSED = 0xc000000f,
        FIFO = 0xc0000010,
        XACT_ERROR = 0xc0000011,
        BABBLE_DETECTED = 0xc0000012,
        DATA_BUFFER_ERROR = 0xc0000013,
        ENDPOINT_HALTED = 0xc0000030,
        INVALID_URB_FUNCTION = 0x80000200,
        INVALID_PARAMETER = 0x80000300,
        ERROR_BUSY = 0x80000400,
        INVALID_PIPE_HANDLE = 0x80000600,
        NO_BANDWIDTH = 0x80000700,
        INTERNAL_HC_ERROR = 0x80000800,
        ERROR_SHORT_TRANSFER = 0x80000900,
        BAD_START_FRAME = 0xc0000a00,
        ISOCH_REQUEST_FAILED = 0xc0000b00,
        FRAME_CONTROL_OWNED = 0xc0000c00,
        FRAME_CONTROL_NOT_OWNED = 0xc0000d00,
        NOT_SUPPORTED = 0xc0000e00,
        INAVLID_CONFIGURATION_DESCRIPTOR = 0xc0000f00,
        INSUFFICIENT_RESOURCES = 0xc0001000,
        /// <summary>
        /// The request could not be completed, the USB core had to issue a
        /// SET_CONFIGURATION request to cause a new configuration to be set for
        /// the device due to an error while setting the real configuration.
        /// </summary>
        SET_CONFIG_FAILED = 0xc0002000,
        BUFFER_TOO_SMALL = 0xc0003000,
        INTERFACE_NOT_FOUND = 0xc0004000,
        INAVLID_PIPE_FLAGS = 0xc0005000,
        TIMEOUT = 0xc0006000,
        DEVICE_GONE = 0xc0007000,
        STATUS_NOT_MAPPED = 0xc0008000,
        CANCELED = 0xc0010000,
        ISO_NOT_ACCESSED_BY_HW = 0xc0020000,
        ISO_TD_ERROR = 0xc0030000,
        ISO_NA_LATE_USBPORT = 0xc0040000,
        ISO_NOT_ACCESSED_LATE = 0xc0050000
    }

    #endregion

    #region USBUSER

    /// <summary>
    /// The high bits sort the codes. OP_RAW_RESET_PORT (0x20000001) ANDed with OP_MASK_HCTEST_API
    /// is nonzero, OP_SEND_ONE_PACKET carries the OP_MASK_DEVONLY_API bit, and
    /// GET_CONTROLLER_INFO_0 has neither.
    /// </summary>
    enum USBUSER : uint
    {
        GET_CONTROLLER_INFO_0 = 0x00000001u,
        GET_CONTROLLER_DRIVER_KEY = 0x00000002u,
        PASS_THRU = 0x00000003u,
        GET_POWER_STATE_MAP = 0x00000004u,
        GET_BANDWIDTH_INFORMATION = 0x00000005u,
        GET_BUS_STATISTICS_0 = 0x00000006u,
        GET_ROOTHUB_SYMBOLIC_NAME = 0x00000007u,
        GET_USB_DRIVER_VERSION = 0x00000008u,
        GET_USB2_HW_VERSION = 0x00000009u,
        OP_SEND_ONE_PACKET = 0x10000001u,
        OP_RAW_RESET_PORT = 0x20000001u,
        OP_OPEN_RAW_DEVICE = 0x20000002u,
        OP_CLOSE_RAW_DEVICE = 0x20000003u,
        OP_SEND_RAW_COMMAND = 0x20000004u,
        INVALID_REQUEST = 0xFFFFFFF0u,
        OP_MASK_DEVONLY_API = 0x10000000u,
        OP_MASK_HCTEST_API = 0x20000000u
    }

    /// <summary>
    /// Each USBUSER request struct places the common header directly before one payload, with
    /// default packing, so one buffer carries both.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct USBUSER_BANDWIDTH_INFO_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_BANDWIDTH_INFO BandwidthInformation;
    }

    [StructLayout(LayoutKind.Sequential)]
    unsafe struct USBUSER_BUS_STATISTICS_0_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_BUS_STATISTICS_0 BusStatistics0;
    }

    [StructLayout(LayoutKind.Sequential)]
    unsafe struct USBUSER_CONTROLLER_INFO_0_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_CONTROLLER_INFO_0 Info0;
    }

    [StructLayout(LayoutKind.Sequential)]
    unsafe struct USBUSER_DRIVER_VERSION_PARAMETERS_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_DRIVER_VERSION_PARAMETERS Parameters;
    }

    [StructLayout(LayoutKind.Sequential)]
    unsafe struct USBUSER_POWER_INFO_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_POWER_INFO PowerInformation;
    }

    #endregion

    #region USBSPEC

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct USB_BOS_DESCRIPTOR
    {
        /// <summary>
        /// TotalLength counts this 5-byte descriptor plus every device capability descriptor after
        /// it, and NumDeviceCaps says how many follow. Reading them all therefore needs a buffer of
        /// TotalLength bytes.
        /// </summary>
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        public ushort TotalLength;
        public byte NumDeviceCaps;
    }

    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    unsafe struct USB_CONFIGURATION_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        /// <summary>
        /// Counts this descriptor and every interface, endpoint and class descriptor that follows
        /// it. Configuration is a string descriptor index, with 0 meaning none.
        /// </summary>
        public ushort TotalLength;
        public byte NumInterfaces;
        public byte ConfigurationValue;
        public byte Configuration;
        /// <summary>
        /// In Attributes, bit 6 means self-powered and bit 5 means remote wakeup.
        /// </summary>
        public byte Attributes;
        /// <summary>
        /// Counts in 2 mA units at USB 2 speeds, so 50 means 100 mA.
        /// </summary>
        public byte MaxPower;
    }

    #endregion
}
