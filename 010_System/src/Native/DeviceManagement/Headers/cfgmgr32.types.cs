using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>cfgmgr32.h CM_POWER_DATA, as returned in the DevicePowerData registry property.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CM_POWER_DATA
    {
        public uint Size;
        public uint CurrentDeviceState;
        public uint MostRecentPowerState;
        public uint Capabilities;
        public uint D1Latency;
        public uint D2Latency;
        public uint D3Latency;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public uint[] PowerStateMapping;
        public uint DeepestSystemWake;
    }

    /// <summary>CM_Query_And_Remove_SubTree veto kinds.</summary>
    public enum PNP_VETO_TYPE : uint { }

    /// <summary>CM_Get_Class_Registry_Property properties (CM_CRP_*).</summary>
    public enum CM_CRP : uint { }

    /// <summary>DEV_BROADCAST_VOLUME flags (DBTF_*).</summary>
    [Flags]
    public enum DBTF : ushort { }
}

namespace System.Native.DeviceManagement
{
    /// <summary>How a setup class or interface class was given to a device info set filter.</summary>
    public enum DeviceInfoSetClassSupport
    {
        NotSpecified,
        Enumerated,
        Specific,
    }

    /// <summary>
    /// A device node's status bits: the DN_* flags as read from the node. NeedsDeviceInstaller
    /// carries none of them and marks a status that could not be read.
    /// </summary>
    [Flags]
    public enum DeviceNodeState : uint
    {
        NeedsDeviceInstaller = 0,
    }

    /// <summary>Reads a value from an open device handle; false when the read fails.</summary>
    public delegate bool TryReadDelegate<TOut>(Runtime.InteropServices.SafeHandle handle, out TOut result);
    /// <summary>Reads a value from an open device handle with one input; false when the read fails.</summary>
    public delegate bool TryReadDelegate<in TIn, TOut>(Runtime.InteropServices.SafeHandle handle, TIn value, out TOut result);
    /// <summary>Reads a value from an open device handle with two inputs; false when the read fails.</summary>
    public delegate bool TryReadDelegate<in TIn1, in TIn2, TOut>(Runtime.InteropServices.SafeHandle handle, TIn1 value1, TIn2 value2, out TOut result);

    /// <summary>Computes a value from a WM_DEVICECHANGE event type and its broadcast structure.</summary>
    public delegate TResult GetValueEventTypeDevBroadcast<TResult, TBroadcast>(DBT eventType, ref TBroadcast devBroadcast) where TBroadcast : struct;
}

namespace System.Native
{
    /// <summary>Receives the messages of the hidden message monitor window.</summary>
    public interface IMessageMonitor
    {
        void OnWindowMessage(IntPtr hRecipient, ref Windows.Forms.Message m, ref bool handled);
    }

    /// <summary>A monitor that holds the monitors of one kind and hands each message to them.</summary>
    internal interface IMessageMontitorHandler : IMessageMonitor, Collections.Generic.ICollection<IMessageMonitor>, IDisposable
    {
        Type MonitorType { get; }
    }
}

namespace System.Net.Bluetooth
{
    /// <summary>Bluetooth class of device: major and minor device class bits.</summary>
    public enum DeviceClass : uint { }

    /// <summary>Bluetooth class of device: service class bits, shifted down by 13.</summary>
    [Flags]
    public enum ServiceClass : uint { }
}

namespace System.Native.DeviceManagement.Usb
{
    /// <summary>The root hub of a USB host controller.</summary>
    public interface IUsbRootHub : IUsbHub, IUsbChild<IUsbHostController> { }

    /// <summary>A USB hub plugged into another hub.</summary>
    public interface IUsbExternalHub : IUsbHub, IUsbChild<IUsbHub> { }
}

namespace System.Native.DeviceManagement.Hid.HidCollections
{
    /// <summary>A HID collection: a control that holds an ordered, read-only list of controls.</summary>
    public interface IHidCollection<T> : IHidControl, Collections.Generic.IReadOnlyList<T> where T : IHidControl { }
}

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    /// <summary>A single button usage of a collection.</summary>
    public interface IButtonCapsNoRangeField : IUsageNoRangeField { }

    /// <summary>A range of button usages of a collection.</summary>
    public interface IButtonCapsRangeFields : IUsageRangeFields { }
}

namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;

    /// <summary>usbspec.h USB_DEVICE_DESCRIPTOR.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USB_DEVICE_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        public ushort UsbVersion;
        public USB_DEVICE_CLASS DeviceClass;
        public byte DeviceSubClass;
        public byte DeviceProtocol;
        public byte MaxPacketSize0;
        public ushort VendorId;
        public ushort ProductId;
        public ushort DeviceVersion;
        public byte ManufacturerIndex;
        public byte ProductIndex;
        public byte SerialNumberIndex;
        public byte NumConfigurations;
    }

    /// <summary>usbspec.h USB_INTERFACE_DESCRIPTOR.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USB_INTERFACE_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        public byte InterfaceNumber;
        public byte AlternateSetting;
        public byte NumEndpoints;
        public byte InterfaceClass;
        public byte InterfaceSubClass;
        public byte InterfaceProtocol;
        public byte InterfaceIndex;
    }

    /// <summary>usbuser.h USBUSER_REQUEST_HEADER.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USBUSER_REQUEST_HEADER
    {
        public USBUSER UsbUserRequest;
        public USB_USER_ERROR_CODE UsbUserStatusCode;
        public int RequestBufferLength;
        public uint ActualBufferLength;
    }

    /// <summary>usbuser.h USB_BANDWIDTH_INFO.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USB_BANDWIDTH_INFO
    {
        public uint DeviceCount;
        public uint TotalBusBandwidth;
        public uint Total32secBandwidth;
        public uint AllocedBulkAndControl;
        public uint AllocedIso;
        public uint AllocedInterrupt_1ms;
        public uint AllocedInterrupt_2ms;
        public uint AllocedInterrupt_4ms;
        public uint AllocedInterrupt_8ms;
        public uint AllocedInterrupt_16ms;
        public uint AllocedInterrupt_32ms;
    }

    /// <summary>usbuser.h USB_BUS_STATISTICS_0.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USB_BUS_STATISTICS_0
    {
        public uint DeviceCount;
        public long CurrentSystemTime;
        public uint CurrentUsbFrame;
        public uint BulkBytes;
        public uint IsoBytes;
        public uint InterruptBytes;
        public uint ControlDataBytes;
        public uint PciInterruptCount;
        public uint HardResetCount;
        public uint WorkerSignalCount;
        public uint CommonBufferBytes;
        public uint WorkerIdleTimeMs;
        public byte RootHubEnabled;
        public byte RootHubDevicePowerState;
        public byte Unused;
        public byte NameIndex;
    }

    /// <summary>usbuser.h USB_POWER_INFO.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USB_POWER_INFO
    {
        public WDMUSB_POWER_STATE SystemState;
        public WDMUSB_POWER_STATE HcDevicePowerState;
        public WDMUSB_POWER_STATE HcDeviceWake;
        public WDMUSB_POWER_STATE HcSystemWake;
        public WDMUSB_POWER_STATE RhDevicePowerState;
        public WDMUSB_POWER_STATE RhDeviceWake;
        public WDMUSB_POWER_STATE RhSystemWake;
        public WDMUSB_POWER_STATE LastSystemSleepState;
        public byte CanWakeup;
        public byte IsPowered;
    }

    /// <summary>usbioctl.h USB_HCD_DRIVERKEY_NAME with the name inline.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = Constants.PackingSize)]
    internal struct USB_HCD_DRIVERKEY_NAME
    {
        public uint ActualLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DriverKeyName;
    }

    /// <summary>usbuser.h USB_CONTROLLER_FLAVOR.</summary>
    internal enum USB_CONTROLLER_FLAVOR : uint { }

    /// <summary>usb100.h standard request codes (USB_REQUEST_*).</summary>
    internal enum WINUSB_SETUP_PACKET_REQUEST : byte { }
}

namespace System.Native.DeviceManagement.Usb
{
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;

    /// <summary>usbioctl.h USB_HCD_DRIVERKEY_NAME, as IOCTL_GET_HCD_DRIVERKEY_NAME returns the controller's name.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct USB_HCD_NAME
    {
        public uint ActualLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Name;
    }

    /// <summary>usbioctl.h USB_ROOT_HUB_NAME.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct USB_ROOT_HUB_NAME
    {
        public uint ActualLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string RootHubName;
    }

    /// <summary>usbioctl.h USB_NODE_CONNECTION_DRIVERKEY_NAME.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct USB_NODE_CONNECTION_DRIVERKEY_NAME
    {
        public uint ConnectionIndex;
        public uint ActualLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DriverKeyName;
    }

    /// <summary>usbuser.h USB_UNICODE_NAME.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = Constants.PackingSize)]
    internal struct USB_UNICODE_NAME
    {
        public uint Length;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string String;
    }

    /// <summary>usbuser.h USBUSER_CONTROLLER_UNICODE_NAME.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = Constants.PackingSize)]
    internal struct USBUSER_UNICODE_NAME_REQUEST
    {
        public USBUSER_REQUEST_HEADER Header;
        public USB_UNICODE_NAME UnicodeName;
    }

    /// <summary>usbspec.h USB_STRING_DESCRIPTOR.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = Constants.PackingSize)]
    internal struct USB_STRING_DESCRIPTOR
    {
        public byte Length;
        public byte DescriptorType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string String;
    }
}
