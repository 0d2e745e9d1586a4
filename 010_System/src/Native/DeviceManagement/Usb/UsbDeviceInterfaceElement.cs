/*
 * Adds USB node information and a stream-opening method to a device interface element, and formats
 * it for display by name and physical device object.
 */
using System.Globalization;
using System.IO;
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Usb
{
    internal abstract class UsbDeviceInterfaceElement : DeviceInterfaceElement, IUsbDeviceInterfaceElement
    {
        private OnDemand<USB_NODE_INFORMATION> _NodeInformation;

        internal USB_NODE_INFORMATION NodeInformation
        {
            get { return _NodeInformation.Value; }
        }

        internal UsbDeviceInterfaceElement( DeviceInterfaceElementContext context )
            : base( context )
        {
            _NodeInformation = new OnDemand<USB_NODE_INFORMATION>( GetNodeInformation );
        }

        public Stream Open( FileAccess fileAccess )
        {
            return new UsbInterfaceStream( Open(), fileAccess );
        }

        /// <summary>
        /// Reads the node information through a read-only handle; if the device cannot be opened, a
        /// default-constructed structure is returned instead of throwing.
        /// </summary>
        private USB_NODE_INFORMATION GetNodeInformation()
        {
            USB_NODE_INFORMATION result;

            if ( !this.TryRead( UsbDeviceManager.TryGetNodeInformation, out result ) )
                result = new USB_NODE_INFORMATION();

            return result;
        }

        /// <summary>
        /// Shows FriendlyName, or DeviceDesc when that is null, followed by the physical device
        /// object name in parentheses.
        /// </summary>
        public override string ToString()
        {
            return string.Format( CultureInfo.InvariantCulture, "{0} ({1})", FriendlyName ?? DeviceDesc, PhysicalDeviceObjectName );
        }
    }
}
