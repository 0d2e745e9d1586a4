/*
 * Specializes the USB hub for a host-controller parent, reporting the host-controller device
 * interface GUID as its parent interface class and passing its context straight to the base hub.
 */
namespace System.Native.DeviceManagement.Usb
{
    internal class UsbRootHub : UsbHub<IUsbHostController>, IUsbRootHub
    {
        protected override Guid UsbParentInterfaceClassGuid
        {
            get { return SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HOST_CONTROLLER; }
        }

        #region Constructor

        internal UsbRootHub(DeviceInterfaceElementContext context)
            : base(context)
        {
        }

        #endregion
    }
}
