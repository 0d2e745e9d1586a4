/*
 * Passes all device-setup data unchanged to UsbHub and re-exposes UsbParent cast to TParent, so
 * callers with a known parent element type need no cast. A parent of another type makes the getter
 * throw InvalidCastException.
 */
namespace System.Native.DeviceManagement.Usb
{
    using System.Native.DeviceManagement.Headers;
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;

    public abstract class UsbHub<TParent> : UsbHub where TParent : UsbDeviceInterfaceElement
    {
        public new TParent UsbParent { get { return (TParent)base.UsbParent; } }

        internal UsbHub(
            SafeHandle deviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
            UInt32 elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex) { }
    }
}
