/*
 * Gives USB elements a link to their parent, with a generic form that narrows the parent's type.
 */
namespace System.Native.DeviceManagement.Usb
{
    public interface IUsbChild
    {
        IUsbDeviceInterfaceElement UsbParent { get; }
    }

    public interface IUsbChild<out TParent> : IUsbChild where TParent : IUsbDeviceInterfaceElement
    {
        new TParent UsbParent { get; }
    }
}
