/*
 * Describes a USB host controller by driver key, IDs, revision, root port count and its root hub.
 */
namespace System.Native.DeviceManagement.Usb
{
    public interface IUsbHostController : IUsbDeviceInterfaceElement
    {
        string DriverKeyName { get; }

        uint HcDeviceId { get; }

        uint NumberOfRootPorts { get; }

        uint Revision { get; }

        IUsbRootHub RootHub { get; }

        string RootHubName { get; }

        uint VendorId { get; }
    }
}
