/*
 * Exposes one hub device's port connection data and USB device descriptor fields as read-only
 * properties, all read from its parent hub. The constructor wraps two private getters in OnDemand
 * objects, and every public property reads through their Value. Connection information comes from
 * UsbDeviceManager.TryGetNodeConnectionInformation, given the parent and this object. The string
 * lookup is handed that connection information, so it depends on the connection query. A failed
 * connection query yields a zeroed structure, so the numeric properties read as zero; a failed
 * string read yields null, and then Manufacturer, Product and SerialNumber return null.
 */
using System.Native.DeviceManagement.Usb.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb
{
    class UsbExternalHub
      : 
        UsbHub<IUsbHub>,
        IUsbExternalHub
    {
        /// <summary>
        /// Supplies the base UsbHub with the USB hub device interface class GUID as the parent
        /// interface class for this hub type.
        /// </summary>
        protected override Guid UsbParentInterfaceClassGuid
        {
            get { return SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HUB; }
        }

        internal UsbExternalHub(DeviceInterfaceElementContext context)
            : base(context)
        {
            // Both wrappers get their values from the private getters below; the second getter
            // reads NodeConnectionInformation, so it goes through the first wrapper.
            _NodeConnectionInformation = new OnDemand<USB_NODE_CONNECTION_INFORMATION_EX>(GetNodeConnectionInformation);
            _ManufacturerProductAndSerialNumber = new OnDemand<ManufacturerProductAndSerialNumber>(GetManufacturerProductAndSerialNumber);
        }

        private OnDemand<USB_NODE_CONNECTION_INFORMATION_EX> _NodeConnectionInformation;
        private OnDemand<ManufacturerProductAndSerialNumber> _ManufacturerProductAndSerialNumber;

        /// <summary>
        /// Descriptor fields come from the connection structure, so they are zero when the
        /// connection query failed.
        /// </summary>
        private USB_DEVICE_DESCRIPTOR DeviceDescriptor { get { return NodeConnectionInformation.DeviceDescriptor; } }
        private ManufacturerProductAndSerialNumber ManufacturerProductAndSerialNumber { get { return _ManufacturerProductAndSerialNumber.Value; } }
        private USB_NODE_CONNECTION_INFORMATION_EX NodeConnectionInformation { get { return _NodeConnectionInformation.Value; } }

        public uint ConnectionIndex { get { return NodeConnectionInformation.ConnectionIndex; } }
        public USB_CONNECTION_STATUS ConnectionStatus { get { return NodeConnectionInformation.ConnectionStatus; } }
        public UInt16 DeviceAddress { get { return NodeConnectionInformation.DeviceAddress; } }
        public USB_DEVICE_CLASS DeviceClass { get { return DeviceDescriptor.DeviceClass; } }
        public byte DeviceProtocol { get { return DeviceDescriptor.DeviceProtocol; } }
        public byte DeviceSubClass { get { return DeviceDescriptor.DeviceSubClass; } }
        public ushort DeviceVersion { get { return DeviceDescriptor.DeviceVersion; } }
        /// <summary>
        /// The null check covers GetManufacturerProductAndSerialNumber returning null when the
        /// parent's TryRead fails.
        /// </summary>
        public string Manufacturer { get { return this.ManufacturerProductAndSerialNumber == null ? null : this.ManufacturerProductAndSerialNumber.Manufacturer; } }
        public uint NumberOfOpenPipes { get { return NodeConnectionInformation.NumberOfOpenPipes; } }
        public byte NumConfigurations { get { return DeviceDescriptor.NumConfigurations; } }
        public string Product { get { return this.ManufacturerProductAndSerialNumber == null ? null : this.ManufacturerProductAndSerialNumber.Product; } }
        public ushort ProductId { get { return DeviceDescriptor.ProductId; } }
        public string SerialNumber { get { return this.ManufacturerProductAndSerialNumber == null ? null : this.ManufacturerProductAndSerialNumber.SerialNumber; } }
        public USB_DEVICE_SPEED Speed { get { return NodeConnectionInformation.Speed; } }
        public ushort UsbVersion { get { return DeviceDescriptor.UsbVersion; } }
        public ushort VendorId { get { return DeviceDescriptor.VendorId; } }

        /// <summary>
        /// The parent hub runs UsbDeviceManager.GetManufacturerProductAndSerialNumber with this
        /// port's connection information; a false result from TryRead becomes null instead of a
        /// partly filled object.
        /// </summary>
        private ManufacturerProductAndSerialNumber GetManufacturerProductAndSerialNumber()
        {
            ManufacturerProductAndSerialNumber result;
            return this.UsbParent.TryRead<USB_NODE_CONNECTION_INFORMATION_EX, ManufacturerProductAndSerialNumber>(
              UsbDeviceManager.GetManufacturerProductAndSerialNumber,
              NodeConnectionInformation,
              out result) ? result : null;
        }

        /// <summary>
        /// A failed query returns default(USB_NODE_CONNECTION_INFORMATION_EX), so ConnectionIndex,
        /// Speed and all descriptor values read as zero rather than throwing.
        /// </summary>
        private USB_NODE_CONNECTION_INFORMATION_EX GetNodeConnectionInformation()
        {
            USB_NODE_CONNECTION_INFORMATION_EX result;
            return UsbDeviceManager.TryGetNodeConnectionInformation(
              UsbParent,
              this,
              out result) ? result : default(USB_NODE_CONNECTION_INFORMATION_EX);
        }

        /// <summary>
        /// For example, ConnectionIndex 3 gives "Port3: " followed by the base description,
        /// formatted with the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(Globalization.CultureInfo.InvariantCulture, "Port{0}: {1}",
              this.ConnectionIndex, base.ToString());
        }
    }
}
