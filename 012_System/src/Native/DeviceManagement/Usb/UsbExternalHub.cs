/*
 * Represents a USB hub attached to a port of another hub, exposing its device descriptor and
 * connection details as seen from the parent hub. Two values are deferred through OnDemand
 * wrappers: the node connection information, queried through UsbDeviceManager against UsbParent,
 * and the manufacturer, product and serial strings, read by opening the parent hub. Every
 * descriptor and connection property goes through NodeConnectionInformation, and the string lookup
 * needs that information too, so the connection query underlies everything this class reports.
 */
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Usb.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb
{
    public class UsbExternalHub : UsbHub<UsbHub>, // We cannot get the port number of the hub if it is not connected to another hub, so the hub type can vary between being a root hub and an external one.
                                  IUsbDeviceDescriptor,
                                  IUsbNodeConnection
    {
        #region Construction
        internal UsbExternalHub(SafeHandle deviceInfoSet,
                                ref SP_DEVINFO_DATA deviceInfoData,
                                ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                                ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
                                uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex)
        {
            // Both getters are handed to wrappers rather than called here; the string getter
            // itself reads NodeConnectionInformation, so its result depends on the connection
            // query.
            m_NodeConnectionInformation = new OnDemand<USB_NODE_CONNECTION_INFORMATION_EX>(GetNodeConnectionInformation);
            m_ManufacturerProductAndSerialNumber = new OnDemand<Tuple<string, string, string>>(GetManufacturerProductAndSerialNumber);
        }
        #endregion

        #region Private Implementation
        private USB_NODE_CONNECTION_INFORMATION_EX NodeConnectionInformation
        {
            get { return m_NodeConnectionInformation.Value; }
        }

        /// <summary>
        /// Descriptor fields come from the connection information; if that query failed they read
        /// from a default structure, so each numeric field is zero.
        /// </summary>
        private USB_DEVICE_DESCRIPTOR DeviceDescriptor
        {
            get { return NodeConnectionInformation.DeviceDescriptor; }
        }

        private Tuple<string, string, string> ManufacturerProductAndSerialNumber
        {
            get { return m_ManufacturerProductAndSerialNumber.Value; }
        }
        #endregion

        #region Overrides of UsbHub
        /// <summary>
        /// Tells the UsbHub base which interface class the parent must have: another hub, whereas
        /// UsbRootHub names the host controller class.
        /// </summary>
        protected override Guid UsbParentInterfaceClassGuid
        {
            get { return SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HUB; }
        }
        #endregion

        #region Implementation of IUsbDeviceDescriptor
        /// <summary>
        /// Explicitly implemented, so DeviceClass is reachable only through an IUsbDeviceDescriptor
        /// reference; Speed, ConnectionStatus and Address below work the same way for
        /// IUsbNodeConnection.
        /// </summary>
        USB_DEVICE_CLASS IUsbDeviceDescriptor.DeviceClass
        {
            get { return DeviceDescriptor.DeviceClass; }
        }

        public ushort UsbVersion
        {
            get { return DeviceDescriptor.UsbVersion; }
        }

        public byte DeviceSubClass
        {
            get { return DeviceDescriptor.DeviceSubClass; }
        }

        public byte DeviceProtocol
        {
            get { return DeviceDescriptor.DeviceProtocol; }
        }

        public ushort VendorId
        {
            get { return DeviceDescriptor.VendorId; }
        }

        public ushort ProductId
        {
            get { return DeviceDescriptor.ProductId; }
        }

        public ushort DeviceVersion
        {
            get { return DeviceDescriptor.DeviceVersion; }
        }

        public byte NumConfigurations
        {
            get { return DeviceDescriptor.NumConfigurations; }
        }

        /// <summary>
        /// Manufacturer, Product and SerialNumber are Items 1 to 3 of one tuple, so all three come
        /// from a single getter.
        /// </summary>
        public string Manufacturer
        {
            get { return ManufacturerProductAndSerialNumber.Item1; }
        }

        public string Product
        {
            get { return ManufacturerProductAndSerialNumber.Item2; }
        }

        public string SerialNumber
        {
            get { return ManufacturerProductAndSerialNumber.Item3; }
        }
        #endregion

        #region Implementation of IUsbNodeConnection
        USB_DEVICE_SPEED IUsbNodeConnection.Speed
        {
            get { return NodeConnectionInformation.Speed; }
        }

        USB_CONNECTION_STATUS IUsbNodeConnection.ConnectionStatus
        {
            get { return NodeConnectionInformation.ConnectionStatus; }
        }

        /// <summary>
        /// ToString prints this value as the port number on the parent hub.
        /// </summary>
        public uint ConnectionIndex
        {
            get { return NodeConnectionInformation.ConnectionIndex; }
        }

        ushort IUsbNodeConnection.Address
        {
            get { return NodeConnectionInformation.DeviceAddress; }
        }

        public uint NumberOfOpenPipes
        {
            get { return NodeConnectionInformation.NumberOfOpenPipes; }
        }
        #endregion

        #region On Demand Getters
        private Tuple<string, string, string> GetManufacturerProductAndSerialNumber()
        {
            // The parent hub handle is opened only for this lookup and disposed by the using block
            // once the strings are returned.
            using (SafeHandle hub = UsbParent.Open())
            {
                // Passing NodeConnectionInformation makes the connection query run before the
                // strings are read.
                return UsbDeviceManager.GetManufacturerProductAndSerialNumber(hub, NodeConnectionInformation);
            }
        }

        private USB_NODE_CONNECTION_INFORMATION_EX GetNodeConnectionInformation()
        {
            USB_NODE_CONNECTION_INFORMATION_EX nodeConnectionInformation;
            // On failure a default, zero-filled structure stands in, so properties return zeros
            // instead of throwing; a failed query shows as ConnectionIndex 0 and ToString gives
            // "Port0: ...".
            if (!UsbDeviceManager.TryGetNodeConnectionInformation(UsbParent, this, out nodeConnectionInformation))
                nodeConnectionInformation = new USB_NODE_CONNECTION_INFORMATION_EX();

            return nodeConnectionInformation;
        }
        #endregion

        /// <summary>
        /// Both wrappers are assigned once in the constructor and read only through the private
        /// properties above.
        /// </summary>
        private OnDemand<USB_NODE_CONNECTION_INFORMATION_EX> m_NodeConnectionInformation;
        private OnDemand<Tuple<string, string, string>> m_ManufacturerProductAndSerialNumber;

        #region Overrides of Object
        public override string ToString()
        {
            // Prefixes the base text with the port, e.g. ConnectionIndex 3 gives "Port3: "
            // followed by base.ToString().
            return "Port" + ConnectionIndex + ": " + base.ToString();
        }
        #endregion
    }
}
