/*
 * Describes a USB device through data fetched from its parent hub. The constructor hands three
 * loaders to OnDemand, and they run through its Value. The parent hub is found first. Node
 * connection information is then queried with that hub and this device, and the manufacturer,
 * product and serial strings are read through the hub using that connection information.
 * Descriptor and connection properties all read the connection structure, so a failed query leaves
 * them at zero, while failed string reads make the three string properties null.
 */
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Usb
{
    internal class UsbDevice : UsbDeviceInterfaceElement, IUsbDevice
    {
        private OnDemand<ManufacturerProductAndSerialNumber> _ManufacturerProductAndSerialNumber;
        private OnDemand<USB_NODE_CONNECTION_INFORMATION_EX> _NodeConnectionInformation;
        private OnDemand<IUsbHub> _UsbParent;

        /// <summary>
        /// The descriptor comes embedded in the connection information, so reading it triggers that
        /// query.
        /// </summary>
        private USB_DEVICE_DESCRIPTOR DeviceDescriptor { get { return NodeConnectionInformation.DeviceDescriptor; } }
        private ManufacturerProductAndSerialNumber ManufacturerProductAndSerialNumber { get { return _ManufacturerProductAndSerialNumber.Value; } }
        private USB_NODE_CONNECTION_INFORMATION_EX NodeConnectionInformation { get { return _NodeConnectionInformation.Value; } }

        internal UsbDevice(DeviceInterfaceElementContext context) : base(context)
        {
            _UsbParent = new OnDemand<IUsbHub>(GetParentHub);
            _NodeConnectionInformation = new OnDemand<USB_NODE_CONNECTION_INFORMATION_EX>(GetNodeConnectionInformation);
            _ManufacturerProductAndSerialNumber = new OnDemand<ManufacturerProductAndSerialNumber>(GetManufacturerProductAndSerialNumber);
        }

        /// <summary>
        /// This explicit interface member returns the same hub as UsbParent, typed as the general
        /// element interface.
        /// </summary>
        IUsbDeviceInterfaceElement IUsbChild.UsbParent
        {
            get { return UsbParent; }
        }

        public IUsbHub UsbParent
        {
            get { return _UsbParent.Value; }
        }

        public uint ConnectionIndex
        {
            get { return NodeConnectionInformation.ConnectionIndex; }
        }

        public USB_CONNECTION_STATUS ConnectionStatus
        {
            get { return NodeConnectionInformation.ConnectionStatus; }
        }

        public ushort DeviceAddress
        {
            get { return NodeConnectionInformation.DeviceAddress; }
        }

        public USB_DEVICE_CLASS DeviceClass
        {
            get { return DeviceDescriptor.DeviceClass; }
        }

        public byte DeviceProtocol
        {
            get { return DeviceDescriptor.DeviceProtocol; }
        }

        public byte DeviceSubClass
        {
            get { return DeviceDescriptor.DeviceSubClass; }
        }

        public ushort DeviceVersion
        {
            get { return DeviceDescriptor.DeviceVersion; }
        }

        public string Manufacturer
        {
            get { return (ManufacturerProductAndSerialNumber == null) ? null : ManufacturerProductAndSerialNumber.Manufacturer; }
        }

        public uint NumberOfOpenPipes
        {
            get { return NodeConnectionInformation.NumberOfOpenPipes; }
        }

        public byte NumConfigurations
        {
            get { return DeviceDescriptor.NumConfigurations; }
        }

        public string Product
        {
            get { return (ManufacturerProductAndSerialNumber == null) ? null : ManufacturerProductAndSerialNumber.Product; }
        }

        public ushort ProductId
        {
            get { return DeviceDescriptor.ProductId; }
        }

        public string SerialNumber
        {
            get { return (ManufacturerProductAndSerialNumber == null) ? null : ManufacturerProductAndSerialNumber.SerialNumber; }
        }

        public USB_DEVICE_SPEED Speed
        {
            get { return NodeConnectionInformation.Speed; }
        }

        public ushort UsbVersion
        {
            get { return DeviceDescriptor.UsbVersion; }
        }

        public ushort VendorId
        {
            get { return DeviceDescriptor.VendorId; }
        }

        /// <summary>
        /// Requires the connection information, which in turn requires the parent hub; a failed
        /// read returns null rather than throwing.
        /// </summary>
        private ManufacturerProductAndSerialNumber GetManufacturerProductAndSerialNumber() { return (((IDeviceInterfaceElement)UsbParent).TryRead(UsbDeviceManager.GetManufacturerProductAndSerialNumber, NodeConnectionInformation, out var result)) ? result : null; }
        /// <summary>
        /// On failure the default structure is returned, so every derived numeric property reads
        /// zero instead of throwing.
        /// </summary>
        private USB_NODE_CONNECTION_INFORMATION_EX GetNodeConnectionInformation() { return (UsbDeviceManager.TryGetNodeConnectionInformation(UsbParent, this, out var result)) ? result : default(USB_NODE_CONNECTION_INFORMATION_EX); }

        /// <summary>
        /// Finds the hub among the system's USB hub interfaces whose member matches this element's
        /// parent node id.
        /// </summary>
        private IUsbHub GetParentHub()
        {
            IUsbHub result;
            using (var deviceInfos = DeviceInfoSet.Create(SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HUB))
            {
                // With no matching hub member the device cannot be placed, so this throws rather
                // than returning null.
                if (!deviceInfos.TryGetMemberIndex(ParentNode.DeviceId, out var index)) { throw new InvalidOperationException(); }
                result = (deviceInfos[(int)index] as IUsbHub);
            }
            // A matched member that is not an IUsbHub is also treated as an error.
            if (result == null) { throw new InvalidOperationException(); }
            return result;
        }

        public override string ToString()
        {
            // For a device on connection index 3 this yields "Port3: " followed by the base text.
            return String.Format(Globalization.CultureInfo.InvariantCulture, "Port{0}: {1}", ConnectionIndex, base.ToString());
        }
    }
}
