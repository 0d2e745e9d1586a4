/*
 * Describes a USB hub found through the device-setup API and exposes its descriptor fields,
 * characteristic bits and capability flags as properties. Descriptor data flows from the base
 * NodeInformation through HubInformation and HubDescriptor. The capability flags, the port list
 * and the parent element are deferred behind OnDemand wrappers that are set up in the constructor.
 * Fetches that need the device open a handle through Open and dispose it before returning.
 * Subclasses supply only the interface class GUID used to locate the parent.
 */
namespace System.Native.DeviceManagement.Usb
{
    using System.Native.DeviceManagement.Headers;
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;

    public abstract class UsbHub : UsbDeviceInterfaceElement, IUsbHubInformation, IUsbHubDescriptor, IUsbHubCharacteristics, IUsbHubCapabilities
    {
        private OnDemand<UsbDeviceInterfaceElement> _UsbParent;
        private OnDemand<USB_HUB_CAPABILITIES_EX> _HubCapabilities;
        private OnDemand<UsbDeviceInterfaceElement[]> _Ports;

        public UsbDeviceInterfaceElement UsbParent { get { return _UsbParent.Value; } }

        internal USB_HUB_NODE NodeType { get { return NodeInformation.NodeType; } }

        private USB_HUB_INFORMATION HubInformation { get { return NodeInformation.HubInformation; } }

        #region HubDescriptorProperties

        private USB_HUB_DESCRIPTOR HubDescriptor { get { return HubInformation.HubDescriptor; } }

        private UInt16 HubCharacteristics { get { return HubDescriptor.HubCharacteristics; } }

        #endregion HubDescriptorProperties

        #region HubCapabilities

        private USB_HUB_CAPABILITIES_EX HubCapabilities { get { return _HubCapabilities.Value; } }

        private USB_HUB_CAP_FLAGS HubCapFlags { get { return HubCapabilities.CapabilityFlags; } }

        #endregion HubCapabilities

        internal UsbHub(
            SafeHandle deviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
            UInt32 elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex)
        {
            // Only delegates are stored here, so construction makes no device query and does not
            // read the abstract UsbParentInterfaceClassGuid.
            _UsbParent = new OnDemand<UsbDeviceInterfaceElement>(GetUsbParent);
            _HubCapabilities = new OnDemand<USB_HUB_CAPABILITIES_EX>(GetHubCapabilities);
            _Ports = new OnDemand<UsbDeviceInterfaceElement[]>(GetPorts);
        }

        #region IUsbHubCapabilities

        public Boolean IsArmedWakeOnConnect
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsArmedWakeOnConnect) != 0; }
        }

        public Boolean IsHighSpeedCapable
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsHighSpeedCapable) != 0; }
        }

        public Boolean IsHighSpeed
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsHighSpeed) != 0; }
        }

        public Boolean IsMultiTransactionTranslationCapable
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsMultiTtCapable) != 0; }
        }

        public Boolean IsMultiTransactionTranslation
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsMultiTt) != 0; }
        }

        public Boolean IsRoot
        {
            get { return (HubCapFlags & USB_HUB_CAP_FLAGS.HubIsRoot) != 0; }
        }

        #endregion IUsbHubCapabilities

        #region IUsbHubCharacteristics
        
        /// <summary>
        /// Only bit 0 of the power-switching field is tested: clear is reported as ganged, set as
        /// individual.
        /// </summary>
        public Boolean IsLpsmGanged
        {
            get { return ((HubCharacteristics >> 0) & 0x1) == 0; }
        }

        public Boolean IsLpsmIndividual
        {
            get { return !IsLpsmGanged; }
        }

        public Boolean IsPartOfCompoundDevice
        {
            // Bit 2 of the characteristics marks the hub as part of a compound device.
            get { return ((HubCharacteristics >> 2) & 0x1) != 0; }
        }

        /// <summary>
        /// Bit 4 set means no over-current protection is reported. Otherwise, bit 3 clear means
        /// global protection and bit 3 set means per-port protection.
        /// </summary>
        public Boolean HasOcpm
        {
            get { return ((HubCharacteristics >> 4) & 0x1) == 0; }
        }

        public Boolean IsOcpmGlobal
        {
            get { return HasOcpm && ((HubCharacteristics >> 3) & 0x1) == 0; }
        }

        public Boolean IsOcpmIndividual
        {
            get { return HasOcpm && !IsOcpmGlobal; }
        }

        /// <summary>
        /// Bits 5 and 6 give the think time in steps of 8, so a raw 0 gives 8 and a raw 2 gives
        /// 8*(2+1) = 24.
        /// </summary>
        public UInt16 MaxThinkTime
        {
            get { return (UInt16)(8 * (((HubCharacteristics >> 5) & 0x3) + 1)); }
        }

        public Boolean PortIndicatorSupported
        {
            get { return ((HubCharacteristics >> 7) & 0x1) != 0; }
        }
        #endregion IUsbHubCharacteristics

        #region IUsbHubDescriptor

        public Byte NumberOfPorts
        {
            get { return HubDescriptor.NumberOfPorts; }
        }

        public Byte MaxControllerCurrentRequirement
        {
            get { return HubDescriptor.HubControlCurrent; }
        }

        public Byte[] RemoveAndPowerMask
        {
            get { return HubDescriptor.RemoveAndPowerMask; }
        }

        /// <summary>
        /// The descriptor stores this delay in 2 ms units, so a raw 50 becomes 100 ms.
        /// </summary>
        public TimeSpan PowerOnToPowerGood
        {
            get { return TimeSpan.FromMilliseconds(HubDescriptor.PowerOnToPowerGood * 2); }
        }
        #endregion IUsbHubDescriptor

        public UsbDeviceInterfaceElement[] Ports { get { return _Ports.Value; } }

        public Boolean IsBusPowered { get { return Convert.ToBoolean(HubInformation.HubIsBusPowered); } }

        private UsbDeviceInterfaceElement GetUsbParent()
        {
            UsbDeviceInterfaceElement usbParent;

            // The lookup goes through the base Parent using the subclass GUID; if no such element
            // exists, it throws InvalidOperationException with no message.
            if (!Parent.TryCreateDeviceInfoElement<UsbDeviceInterfaceElement>(UsbParentInterfaceClassGuid, out usbParent)) { throw new InvalidOperationException(); }

            return usbParent;
        }

        private USB_HUB_CAPABILITIES_EX GetHubCapabilities()
        {
            USB_HUB_CAPABILITIES_EX workingValue = default(USB_HUB_CAPABILITIES_EX);

            using (SafeHandle handle = Open())
            {
                // A failed query leaves the structure all-zero, so every capability flag property
                // reads false instead of throwing.
                if (!UsbDeviceManager.TryGetHubCapabilitiesEx(handle, out workingValue)) { workingValue = default(USB_HUB_CAPABILITIES_EX); }
            }

            return workingValue;
        }

        private UsbDeviceInterfaceElement[] GetPorts()
        {
            UsbDeviceInterfaceElement[] workingValue;

            // A hub reporting zero ports gets an empty array without the device being opened.
            // NumberOfPorts comes from the descriptor, not from the capability query.
            if (NumberOfPorts > 0)
            {
                using (SafeHandle handle = Open())
                {
                    workingValue = UsbDeviceManager.GetPorts(handle, NumberOfPorts);
                }
            }
            else
            {
                workingValue = new UsbDeviceInterfaceElement[0];
            }

            return workingValue;
        }

        protected abstract Guid UsbParentInterfaceClassGuid { get; }
    }
}
