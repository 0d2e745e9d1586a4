/*
 * Describes USB elements that can be opened as streams, and a USB device as one of them. A device
 * is a child of a hub, found by connection index and address, and carries descriptor data such as
 * class, IDs, version and strings, plus connection status, speed and open pipe count.
 */
using System.IO;
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Usb
{
    public interface IUsbDeviceInterfaceElement : IDeviceInterfaceElement
    {
        Stream Open(FileAccess fileAccess);
    }

    /// <summary>
    /// Its parent is typed as IUsbHub through the generic IUsbChild, while the non-generic
    /// UsbParent still exposes it as a plain element.
    /// </summary>
    public interface IUsbDevice : IUsbDeviceInterfaceElement, IUsbChild<IUsbHub>
    {
        uint ConnectionIndex { get; }

        USB_CONNECTION_STATUS ConnectionStatus { get; }

        ushort DeviceAddress { get; }

        USB_DEVICE_CLASS DeviceClass { get; }

        byte DeviceProtocol { get; }

        byte DeviceSubClass { get; }

        ushort DeviceVersion { get; }

        string Manufacturer { get; }

        uint NumberOfOpenPipes { get; }

        byte NumConfigurations { get; }

        string Product { get; }

        ushort ProductId { get; }

        string SerialNumber { get; }

        USB_DEVICE_SPEED Speed { get; }

        ushort UsbVersion { get; }

        ushort VendorId { get; }
    }
}
