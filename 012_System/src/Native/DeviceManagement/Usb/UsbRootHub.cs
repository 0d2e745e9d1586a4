/*
 * Represents a root hub, the hub whose UsbParent is a USB host controller. It adds nothing to
 * UsbHub beyond naming the host-controller interface class as the parent class and a constructor
 * that passes the enumerated device records straight to the base.
 */
using System;
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Usb.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb
{
    public class UsbRootHub : UsbHub<UsbHostController>
    {
        #region Overrides of UsbHub
        protected override Guid UsbParentInterfaceClassGuid
        {
            get { return SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HOST_CONTROLLER; }
        }
        #endregion
        #region Construction
        internal UsbRootHub(SafeHandle deviceInfoSet,
                            ref SP_DEVINFO_DATA deviceInfoData,
                            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                            ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
                            uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex)
        {
        }
        #endregion
    }
}
