/*
 * Finds USB devices and the serial ports behind them by vendor and product ID, and reads USB
 * descriptors and host controller data through device I/O control calls. Public lookups build a
 * DeviceInfoSet filtered by an interface class GUID, keep the entries whose IDs match and dispose
 * the rest, so every returned device or port belongs to the caller. Device enumeration code calls
 * back into TryGetDeviceInterfaceElement, which picks the wrapper class from the interface GUID.
 * Descriptor reads send a request header followed by a setup packet and read the answer just past
 * the echoed header. Host controller queries send a typed user request and count as successful
 * only when both the I/O control call and the returned status code succeed.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Native.DeviceManagement.Encodings;
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.SerialAndParallelPort;
using System.Native.DeviceManagement.Usb.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Native.DeviceManagement.Usb
{
    /// <summary>
    /// Stateless apart from one shared compiled Regex, so any method can be called on its own and
    /// in any order; every native handle it opens is released before the method returns.
    /// </summary>
    public static class UsbDeviceManager
    {
        internal const Int32 MAXIMUM_USB_STRING_LENGTH = 255;
        internal const Int32 BUFFER_SIZE = 2048;
        internal const String REGSTR_KEY_USB = "USB";

        private const String NON_ALPHA_NUMERIC_CHARACTER_PATTERN = @"\W";
        private const String VENDOR_ID_CAPTURE_PATTERN = @"VID_(?<VID>[0-9A-F]{4})";
        private const String PRODUCT_ID_CAPTURE_PATTERN = @"PID_(?<PID>[0-9A-F]{4})";
        /// <summary>
        /// Either ID may come first, and both alternatives reuse the group names VID and PID, so
        /// either match fills the same groups. Each ID needs a non-word character on both sides:
        /// "USB\VID_1234&amp;PID_ABCD\X" matches, but the same text without the trailing "\X" does
        /// not.
        /// </summary>
        private const String VENDOR_ID_AND_PRODUCT_ID_CAPTURE_PATTERN = @"\WVID_(?<VID>[0-9A-F]{4})\WPID_(?<PID>[0-9A-F]{4})\W|\WPID_(?<PID>[0-9A-F]{4})\WVID_(?<VID>[0-9A-F]{4})\W";
        /// <summary>
        /// Built once and shared by all callers, which is fine because Regex matching works on one
        /// instance from many threads. IgnoreCase makes "vid_" and lowercase hex digits match as
        /// well.
        /// </summary>
        private static readonly Regex _CaptureVendortIdAndProductId = new Regex(VENDOR_ID_AND_PRODUCT_ID_CAPTURE_PATTERN, RegexOptions.IgnoreCase);

        /// <summary>
        /// Returns true only when a device with these IDs has this device path, compared ordinally
        /// and ignoring case. It returns false when no device has these IDs at all.
        /// </summary>
        public static Boolean DeviceExists(UInt16 vendorId,
                                           UInt16 productId,
                                           String devicePath)
        {
            Boolean exists = false;
            UsbDevice[] devices;

            if (TryGetDevices(
                vendorId,
                productId,
                out devices))
            {
                UsbDevice device;
                // Every device from TryGetDevices is owned here, so each one is disposed,
                // including those after the match. The loop does not break early, because breaking
                // would leave the remaining devices undisposed.
                foreach (UsbDevice _device in devices)
                {
                    device = _device;

                    // The !exists check stops the string comparison once a match is found, while
                    // the loop keeps going to dispose the rest.
                    if (!exists &&
                        String.Equals(device.DevicePath,
                                      devicePath,
                                      StringComparison.OrdinalIgnoreCase))
                    {
                        exists = true;
                    }
                    device.Dispose();
                }
            }
            return exists;
        }

        /// <summary>
        /// Returns null, not an empty array, when nothing matches. The caller owns the devices in
        /// the array and must dispose each of them.
        /// </summary>
        public static UsbDevice[] GetDevices(UInt16 vendorId,
                                             UInt16 productId)
        {
            UsbDevice[] results;
            if (!TryGetDevices(
                    vendorId,
                    productId,
                    out results))
            {
                results = null;
            }
            return results;
        }

        /// <summary>
        /// Walks every present USB device interface and keeps the devices whose VendorId and
        /// ProductId both equal the arguments. A device that does not match is disposed at once.
        /// The out array is null and the method returns false when no device matches. A kept device
        /// stays open after the DeviceInfoSet is disposed, and the caller must dispose it.
        /// </summary>
        public static Boolean TryGetDevices(UInt16 vendorId,
                                            UInt16 productId,
                                            out UsbDevice[] result)
        {
            result = null;

            using (DeviceInfoSet<UsbDevice> devices = new DeviceInfoSet<UsbDevice>(new DeviceInfoSetFilter(SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE)))
            {
                List<UsbDevice> L = new List<UsbDevice>();

                foreach (UsbDevice device in devices)
                {
                    if ((device.VendorId == vendorId) && (device.ProductId == productId))
                    {
                        L.Add(device);
                    }
                    else
                    {
                        // A device that is not returned has to be freed here, because nothing else
                        // holds a reference to it.
                        device.Dispose();
                    }
                }
                // result stays null for zero matches, so the return value below reads false and
                // callers never receive an empty array.
                if (L.Count > 0)
                {
                    result = L.ToArray();
                }
            }
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// Both outputs are 0 whenever the method returns false. The pattern captures exactly four
        /// hex digits, so a successful match always fits in UInt16 and the TryParse calls cannot
        /// overflow. For example, "\VID_1234&amp;PID_ABCD\" gives vendorId 0x1234 = 4660 and
        /// productId 0xABCD = 43981.
        /// </summary>
        public static Boolean TryParseVendorIdAndProductId(String value, out UInt16 vendorId, out UInt16 productId)
        {
            vendorId = 0;
            productId = 0;
            // value must not be null, because Regex.Match throws ArgumentNullException on null
            // input.
            Match m = _CaptureVendortIdAndProductId.Match(value);
            // The && chain runs in order: if the match fails, the TryParse calls are skipped and
            // both outputs keep their zero.
            return m.Success && UInt16.TryParse(m.Groups["VID"].Value, NumberStyles.HexNumber, default(IFormatProvider), out vendorId) && UInt16.TryParse(m.Groups["PID"].Value, NumberStyles.HexNumber, default(IFormatProvider), out productId);
        }

        /// <summary>
        /// Returns the port names of COM port interfaces whose parent device instance ID starts
        /// with "USB\" and contains matching VID and PID tokens. The list is empty, never null,
        /// when there are none. Only names are returned; no device object leaves this method.
        /// </summary>
        public static IEnumerable<String> GetUsbSerialPortNames(UInt16 vendorId,
                                                                UInt16 productId)
        {
            List<String> results = new List<String>();
            String instancePath;
            UInt16 _vendorId;
            UInt16 _productId;

            using (DeviceInfoSet<SerialPortDevice> set = new DeviceInfoSet<SerialPortDevice>(new DeviceInfoSetFilter(SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT)))
            {
                foreach (SerialPortDevice serialPortDevice in set)
                {
                    // The port interface's own ID does not carry the USB IDs; they come from the
                    // parent device instance, for example "USB\VID_1234&PID_ABCD\SERIAL".
                    instancePath = serialPortDevice.Parent.DeviceId;
                    if (instancePath.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                    {
                        if (TryParseVendorIdAndProductId(instancePath,
                                                          out _vendorId,
                                                          out _productId) &&
                            _vendorId == vendorId &&
                            _productId == productId)
                        {
                            results.Add(serialPortDevice.PortName);
                        }
                        // The port object is disposed once its name has been copied, whether or
                        // not it matched.
                        serialPortDevice.Dispose();
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Same filtering as GetUsbSerialPortNames, but the matching SerialPortDevice objects
        /// themselves are returned, and the caller takes ownership of them and must dispose them.
        /// The out value is null and the method returns false when nothing matches.
        /// </summary>
        public static Boolean TryGetUsbSerialPorts(UInt16 vendorId,
                                                   UInt16 productId,
                                                   out IEnumerable<SerialPortDevice> result)
        {
            using (DeviceInfoSet<SerialPortDevice> set = new DeviceInfoSet<SerialPortDevice>(new DeviceInfoSetFilter(SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT)))
            {
                List<SerialPortDevice> L = new List<SerialPortDevice>();
                String instancePath;
                UInt16 _vendorId;
                UInt16 _productId;


                foreach (SerialPortDevice serialPortDevice in set)
                {
                    instancePath = serialPortDevice.Parent.DeviceId;

                    if (instancePath.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                    {
                        if (TryParseVendorIdAndProductId(instancePath,
                                                          out _vendorId,
                                                          out _productId) &&
                            _vendorId == vendorId &&
                            _productId == productId)
                        {
                            L.Add(serialPortDevice);
                        }
                        else
                        {
                            // A non-matching USB port is freed here, because the caller never sees
                            // it.
                            serialPortDevice.Dispose();
                        }
                    }
                }
                // An empty list is turned into null so that the return value and the out value
                // agree.
                if (L.Count > 0)
                {
                    result = L;
                }
                else
                {
                    result = null;
                }
            }
            return !Object.Equals(result, null);
        }

        #region Integration with Management Device Management

        /// <summary>
        /// Adapter with the base element type as its out parameter, for enumeration code that
        /// stores elements as DeviceInterfaceElement. C# out parameters are not covariant, so the
        /// derived result is assigned through a local.
        /// </summary>
        internal static unsafe Boolean TryGetDeviceInterfaceElement(SafeHandle deviceInfoSet,
                                                                    ref SP_DEVINFO_DATA deviceInfoData,
                                                                    ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                                                                    ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
                                                                    UInt32 index,
                                                                    out DeviceInterfaceElement result)
        {
            result = null;

            UsbDeviceInterfaceElement usbDeviceInterfaceElement;
            if (TryGetUsbDeviceInterfaceElement(deviceInfoSet,
                                                ref deviceInfoData,
                                                ref deviceInterfaceData,
                                                ref deviceInterfaceDetailData,
                                                index,
                                                out usbDeviceInterfaceElement))
            {
                result = usbDeviceInterfaceElement;
            }
            return !(result == null);
        }

        /// <summary>
        /// Chooses the wrapper class from the interface class GUID: host controller, hub (root or
        /// external) or device. Any other GUID leaves result null and returns false. Each
        /// constructor receives the same set handle, structures and index, so the wrapper can query
        /// the element further.
        /// </summary>
        internal static unsafe Boolean TryGetUsbDeviceInterfaceElement(SafeHandle deviceInfoSet,
                                                                       ref SP_DEVINFO_DATA deviceInfoData,
                                                                       ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                                                                       ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
                                                                       UInt32 index,
                                                                       out UsbDeviceInterfaceElement result)
        {
            result = null;

            Guid interfaceClassGuid = deviceInterfaceData.InterfaceClassGuid;

            if (interfaceClassGuid == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HOST_CONTROLLER)
            {
                result = new UsbHostController(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index);
            }
            else if (interfaceClassGuid == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HUB)
            {
                // Hubs share one interface GUID, so the device node address is what separates a
                // root hub from an external hub. The cast on the second branch gives both arms of
                // the conditional a common type.
                result = IsRootHub(ref deviceInfoData) ? new UsbRootHub(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index) : (UsbDeviceInterfaceElement)new UsbExternalHub(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index);
            }
            else if (interfaceClassGuid == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE)
            {
                result = new UsbDevice(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index);
            }
            return !(result == null);
        }

        /// <summary>
        /// Treats a device node with address 0 as a root hub. Only the DevInst field of
        /// deviceInfoData is read.
        /// </summary>
        internal static Boolean IsRootHub(ref SP_DEVINFO_DATA deviceInfoData)
        {
            DeviceNode deviceNode = new DeviceNode(deviceInfoData.DevInst);

            return deviceNode.Address == 0;
        }

        /// <summary>
        /// Opens the hub by its device path and asks it directly for its capabilities, unlike the
        /// overload that uses the device node address. It returns false when the capability query
        /// fails.
        /// </summary>
        internal static Boolean IsRootHub(String devicePath)
        {
            Boolean result = false;

            // The handle is opened for read and write with read/write sharing, and the using block
            // closes it whether or not the query succeeds.
            using (SafeHandle hub = DeviceManager.OpenDevice(devicePath, FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.NONE))
            {
                USB_HUB_CAPABILITIES_EX hubCapabilitiesEx;

                if (TryGetHubCapabilitiesEx(hub, out hubCapabilitiesEx))
                {
                    // Tests one bit of the capability flags; any other set bits do not affect the
                    // answer.
                    result = (hubCapabilitiesEx.CapabilityFlags & USB_HUB_CAP_FLAGS.HubIsRoot) != 0; // Is the hub a root hub?
                }
            }
            return result;
        }

        /// <summary>
        /// Makes three separate string descriptor requests, one each for the manufacturer, product
        /// and serial number indices in the device descriptor. Each item is null on its own when
        /// its index is 0 or its request fails, so a partial result is possible. For example, a
        /// device whose serial number index is 0 gives a tuple whose third item is null.
        /// </summary>
        internal static unsafe Tuple<String, String, String> GetManufacturerProductAndSerialNumber(SafeHandle device,
                                                                                                   USB_NODE_CONNECTION_INFORMATION_EX nodeConnectionInformation)
        {
            String manufacturer;
            if (!TryGetStringDescriptor(device,
                                        nodeConnectionInformation.ConnectionIndex,
                                        nodeConnectionInformation.DeviceDescriptor.ManufacturerIndex,
                                        out manufacturer))
            {
                manufacturer = null;
            }

            String product;
            if (!TryGetStringDescriptor(device,
                                        nodeConnectionInformation.ConnectionIndex,
                                        nodeConnectionInformation.DeviceDescriptor.ProductIndex,
                                        out product))
            {
                product = null;
            }

            String serialNumber;
            if (!TryGetStringDescriptor(device,
                                        nodeConnectionInformation.ConnectionIndex,
                                        nodeConnectionInformation.DeviceDescriptor.SerialNumberIndex,
                                        out serialNumber))
            {
                serialNumber = null;
            }
            return new Tuple<String, String, String>(manufacturer,
                                                     product,
                                                     serialNumber);
        }

        #endregion

        #region Usb Descriptors

        /// <summary>
        /// A thin wrapper: the device descriptor supplies the string index, and
        /// TryGetStringDescriptor does the request. The result is null and the method returns false
        /// when the index is 0.
        /// </summary>
        internal static Boolean TryGetManufacturer(SafeHandle device,
                                                   UInt32 connectionIndex,
                                                   USB_DEVICE_DESCRIPTOR deviceDescriptor,
                                                   out String result)
        {
            return TryGetStringDescriptor(
                    device,
                    connectionIndex,
                    deviceDescriptor.ManufacturerIndex,
                    out result);
        }

        internal static Boolean TryGetProduct(SafeHandle device,
                                              UInt32 connectionIndex,
                                              USB_DEVICE_DESCRIPTOR deviceDescriptor,
                                              out String result)
        {
            return TryGetStringDescriptor(
                    device,
                    connectionIndex,
                    deviceDescriptor.ProductIndex,
                    out result);
        }

        internal static Boolean TryGetSerialNumber(SafeHandle device,
                                                   UInt32 connectionIndex,
                                                   USB_DEVICE_DESCRIPTOR deviceDescriptor,
                                                   out String result)
        {
            return TryGetStringDescriptor(
                    device,
                    connectionIndex,
                    deviceDescriptor.SerialNumberIndex,
                    out result);
        }

        /// <summary>
        /// Reads one fixed-size descriptor of struct type T from the device on port connectionIndex
        /// of the given hub handle. T must be one of the types listed in GetDescriptorType(Type);
        /// any other type throws NotSupportedException instead of returning false. On failure,
        /// result stays default(T).
        /// </summary>
        internal static unsafe Boolean TryGetDescriptor<T>(SafeHandle device,
                                                           UInt32 connectionIndex,
                                                           Byte descriptorIndex,
                                                           out T result)
                                                           where T : struct
        {
            Boolean _result = false;

            // The struct type picks the descriptor type code placed in the high byte of the setup
            // packet's Value.
            USB_DESCRIPTOR_TYPE descriptorType = GetDescriptorType(typeof(T));

            // String descriptors are requested in the language of the current culture.
            UInt16 index = (UInt16)(descriptorType == USB_DESCRIPTOR_TYPE.STRING ? CultureInfo.CurrentCulture.LCID : 0);

            // Value puts the type in the high byte and the index in the low byte: a type byte of 3
            // with index 2 gives 0x0302. Length is the marshaled size of the struct that matches
            // the type code, found by mapping T to its code and back, and it tells the device how
            // many bytes to return. A culture LCID such as 0x0409 fits in 16 bits, so the cast
            // above leaves it unchanged.
            USB_DESCRIPTOR_REQUEST request = new USB_DESCRIPTOR_REQUEST()
            {
                ConnectionIndex = connectionIndex,
                SetupPacket = new WINUSB_SETUP_PACKET()
                {
                    Value = (UInt16)(((Byte)descriptorType) << 8 | descriptorIndex),
                    Index = index,
                    Length = (UInt16)Marshal.SizeOf(GetDescriptorType(descriptorType))
                }
            };
            result = default(T);
            Int32 sizeOfRequest = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
            // The output buffer must hold the echoed request header followed by the descriptor
            // bytes. If the header marshals to 12 bytes and the struct to 18, then 30 bytes are
            // allocated and the struct is read at offset 12.
            UInt32 numberOfBytesToAllocate = (UInt32)(sizeOfRequest + request.SetupPacket.Length);

            using (SafeHandle response = Win32.Alloc(numberOfBytesToAllocate))
            {
                UInt32 numberOfBytesReturned;

                // The request structure is sent as input, and the same layout comes back in
                // response with the descriptor after it.
                if (Win32.TryDeviceIoControl(
                     device,
                     IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION,
                     request,
                     response,
                     numberOfBytesToAllocate,
                     out numberOfBytesReturned))
                {
                    // ToInt64 keeps the pointer arithmetic valid in 64-bit processes. The struct is
                    // read from just past the echoed request header.
                    IntPtr value = new IntPtr(response.DangerousGetHandle().ToInt64() + sizeOfRequest);
                    // PtrToStructure copies the bytes into a managed T before the using block
                    // frees the native buffer, so result stays valid afterwards.
                    result = (T)Marshal.PtrToStructure(value, typeof(T));
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// Obtains a descriptor that contains a <code>dynamic</code> data that must be allocated at run-time. 
        /// 
        /// That data has a length defined by a field inside the
        /// descriptor. It is known that the
        /// <code>USB_CONFIGURATION_DESCRIPTOR</code>
        /// and HID metadata
        /// descriptor are dynamic with their length being defined in the
        /// USB_CONFIGURATION_DESCRIPTOR.wTotalLength
        /// and
        /// HID_DESCRIPTOR.wReportLength
        /// fields, respectively. This
        /// algorithm will work with all TDynamic types. One wrinkle is that a
        /// device may malfunction due to the second request returning more data than
        /// the first. This is an issue that can be discussed with the USB committee and
        /// the members of the group that are working on the USB Class of interest.
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="device"></param>
        /// <param name="connectionIndex"></param>
        /// <param name="descriptorIndex"></param>
        /// <param name="getDynamicSizeDelegate"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static unsafe Boolean TryGetDynamicSizedDescriptor<T>(SafeHandle device,
                                                                     UInt32 connectionIndex,
                                                                     Byte descriptorIndex,
                                                                     GetDynamicSizeDelegate<T> getDynamicSizeDelegate,
                                                                     out T result)
                                                                     where T : struct
        {
            // The first request fetches only the fixed part of T. The delegate then reads a count
            // field from that first result and returns how many extra bytes follow, and a second
            // request asks for the fixed size plus those bytes. The method returns true only if
            // the second request succeeds. The delegate receives result by ref, so it can also
            // size array fields before the second marshal.
            Boolean _result = false;

            USB_DESCRIPTOR_TYPE descriptorType = GetDescriptorType(typeof(T));

            // String descriptors are requested in the language of the current culture.
            UInt16 index = (UInt16)(descriptorType == USB_DESCRIPTOR_TYPE.STRING ? CultureInfo.CurrentCulture.LCID : 0);

            USB_DESCRIPTOR_REQUEST request = new USB_DESCRIPTOR_REQUEST()
            {
                ConnectionIndex = connectionIndex,
                SetupPacket = new WINUSB_SETUP_PACKET()
                {
                    Value = (UInt16)(((Byte)descriptorType) << 8 | descriptorIndex),
                    Index = index,
                    Length = (UInt16)Marshal.SizeOf(GetDescriptorType(descriptorType))
                }
            };
            result = default(T);
            Int32 sizeOfRequest = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
            UInt32 numberOfBytesToAllocate = (UInt32)(sizeOfRequest + request.SetupPacket.Length);

            using (SafeHandle response = Win32.Alloc(numberOfBytesToAllocate))
            {
                UInt32 numberOfBytesReturned;

                if (Win32.TryDeviceIoControl(
                     device,
                     IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION,
                     request,
                     response,
                     numberOfBytesToAllocate,
                     out numberOfBytesReturned))
                {
                    // The first read is kept only so the delegate can see the count fields; the
                    // success flag is set only after the second read.
                    IntPtr value = new IntPtr(response.DangerousGetHandle().ToInt64() + sizeOfRequest);
                    result = (T)Marshal.PtrToStructure(value, typeof(T));
                }
            }

            #region Retrieve Additional Dynamic Data

            // The delegate runs even when the first request failed, in which case it sees
            // default(T) and its count fields are zero.
            UInt16 dynamicSize = getDynamicSizeDelegate(ref result);
            // The sum is cast to ushort, so a total above 65535 bytes wraps around. For example, 9
            // fixed bytes plus 6 dynamic bytes gives a Length of 15.
            request.SetupPacket.Length = (ushort)(request.SetupPacket.Length + dynamicSize);

            // The buffer is sized again from the new Length, so the second answer fits after the
            // echoed request header.
            numberOfBytesToAllocate = (UInt32)(sizeOfRequest + request.SetupPacket.Length);

            // Obtain a descriptor that contains a <code>dynamic</code> data that must be allocated at run-time. That data 
            // has a length defined by a field inside the descriptor. It is known that the
            // <code>USB_CONFIGURATION_DESCRIPTOR</code>
            // and HID metadata
            // descriptor are dynamic with their length being defined in the
            // USB_CONFIGURATION_DESCRIPTOR.wTotalLength
            // and
            // HID_DESCRIPTOR.wReportLength
            // fields, respectively. This
            // algorithm will work with all TDynamic types. One wrinkle is that a
            // device may malfunction due to the second request returning more data than
            // the first. This is an issue that can be discussed with the USB committee and
            // the members of the group that are working on the USB Class of interest.

            using (SafeHandle response = Win32.Alloc(numberOfBytesToAllocate))
            {
                UInt32 numberOfBytesReturned;

                if (Win32.TryDeviceIoControl(
                    device,
                    IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION,
                    request,
                    response,
                    numberOfBytesToAllocate,
                    out numberOfBytesReturned))
                {
                    IntPtr value = new IntPtr(response.DangerousGetHandle().ToInt64() + sizeOfRequest);
                    result = (T)Marshal.PtrToStructure(value, typeof(T));
                    _result = true;
                }
            }
            #endregion

            // The result comes from the second request alone; a successful first request by itself
            // never makes this true.
            return _result;
        }

        /// <summary>
        /// Gets the Configuration Descriptor.
        ///
        ///  MSDN: Each device must have at least one configuration descriptor. 
        ///  It specifies if the device is self-or bus-powered, whether remote 
        ///  wakeup is supported, and how much power the device can consume when 
        ///  bus-powered. Any request for the configuration descriptor returns the 
        ///  configuration descriptor, all interface descriptors, and endpoint 
        ///  descriptors for all interfaces in a single request. Class or 
        ///  manufacturer-specific descriptors follow these descriptors.
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetConfigurationDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_CONFIGURATION_DESCRIPTOR result)
        {
            // Descriptor index 0 is used, so this asks for the first configuration. Only the
            // fixed-size part of the descriptor is marshaled; the full set is read by the overload
            // that takes a USB_DESCRIPTOR_REQUEST.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the Interface Descriptor.
        /// 
        /// MSDN: Each interface descriptor number starts at 0. The number of interfaces can be found in 
        /// the configuration descriptor. If there are alternate settings, the interface number may be used for multiple interface descriptors.
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetInterfaceDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_INTERFACE_DESCRIPTOR result)
        {
            // Uses descriptor index 0 and the struct type INTERFACE; the return value is just the
            // success of TryGetDescriptor.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the Endpoint Descriptor.
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetEndpointDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_ENDPOINT_DESCRIPTOR result)
        {
            // Uses descriptor index 0 with the ENDPOINT type. On failure, result is
            // default(USB_ENDPOINT_DESCRIPTOR).
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the BOS Descriptor. It has device different capabilities
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetBosDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_BOS_DESCRIPTOR result)
        {
            // Reads only the fixed BOS header. The capability descriptors that follow it are not
            // marshaled into result.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the Hub Descriptor.
        /// </summary>
        /// <param name="device">Hub Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetHubDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_HUB_DESCRIPTOR result)
        {
            // Sends the HUB type with index 0 to the connection given by connectionIndex on the
            // device handle.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the Device Descriptor.
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetDeviceDescriptor(SafeHandle device, UInt32 connectionIndex, out USB_DEVICE_DESCRIPTOR result)
        {
            // Uses descriptor index 0 with the DEVICE type. The string indices in the result feed
            // TryGetManufacturer, TryGetProduct and TryGetSerialNumber.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Gets the HID Descriptor
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        internal static unsafe Boolean TryGetHidDescriptor(SafeHandle device, UInt32 connectionIndex, out HID_DESCRIPTOR result)
        {
            // Reads only the fixed part of the HID descriptor; DescriptorList is not filled here.
            Boolean _result = false;
            if (TryGetDescriptor(device, connectionIndex, 0, out result))
            {
                _result = true;
            }
            return _result;
        }

        /// <summary>
        /// Matches GetDynamicSizeDelegate for HID descriptors. It gives DescriptorList
        /// NumDescriptors entries and returns their total marshaled size. With NumDescriptors 0,
        /// the list is empty and 0 extra bytes are requested; if each entry marshals to 3 bytes and
        /// there are 2 entries, it returns 6.
        /// </summary>
        private static UInt16 GetDynamicSize(ref HID_DESCRIPTOR value)
        {
            value.DescriptorList = new HID_DESCRIPTOR_DESC_LIST[value.NumDescriptors];
            return (UInt16)(Marshal.SizeOf(typeof(HID_DESCRIPTOR_DESC_LIST)) * value.NumDescriptors);
        }


        /// <summary>
        /// Gets a String Descriptor
        /// 
        /// MSDN: Zero may be specified in the low byte of the wValue field of a String Descriptor 
        /// request because the Default String does not have an index. Also note that String Descriptor
        /// 0 is reserved to designate the language ID, and that String Descriptor 0 should not be 
        /// requested for any other reason.
        /// </summary>
        /// <param name="device">Device Handle.</param>
        /// <param name="connectionIndex">Connection Index.</param>
        /// <param name="descriptorIndex">The index of the String.</param>
        /// <returns>A String from the device, if any exists.</returns>
        internal static unsafe Boolean TryGetStringDescriptor(SafeHandle device, UInt32 connectionIndex, Byte descriptorIndex, out String result)
        {
            // Index 0 is never requested, because string descriptor 0 holds the language ID list.
            // Such a call returns false with a null result and sends no request to the device.
            USB_STRING_DESCRIPTOR descriptor;
            if (descriptorIndex > 0 &&
                TryGetDescriptor(device, connectionIndex, descriptorIndex, out descriptor))
            {
                result = descriptor.String;
            }
            else
            {
                result = null;
            }
            // Success is judged by the string, so a request that succeeds but yields a null String
            // still returns false.
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// Makes two requests with the same caller-built request. The first uses the caller's
        /// SetupPacket.Length to read the fixed configuration header. The second allocates room for
        /// TotalLength bytes and walks the concatenated descriptors that follow. result keeps the
        /// header from the first read. The method returns true when the second request succeeds,
        /// and returns false when the first read produced a TotalLength of 0, including when it
        /// failed.
        /// </summary>
        internal static unsafe Boolean TryGetConfigurationDescriptor(SafeHandle device, USB_DESCRIPTOR_REQUEST request, out USB_CONFIGURATION_DESCRIPTOR result)
        {
            Boolean _result = false;

            result = default(USB_CONFIGURATION_DESCRIPTOR);

            //
            //  Request the Configuration Descriptor the first time using our
            //  local buffer, which is just big enough for the Configuration
            //  Descriptor.
            //
            Int32 sizeOfRequest = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
            // The caller's request must already carry the type, index and a Length big enough for
            // the header.
            UInt32 numberOfBytesToAllocate = (UInt32)(sizeOfRequest + request.SetupPacket.Length);

            using (SafeHandle requestHandle = Win32.Alloc(numberOfBytesToAllocate))
            {
                UInt32 numberOfBytesReturned;

                if (Win32.TryDeviceIoControl(
                    device,
                    IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION,
                    request,
                    requestHandle,
                    numberOfBytesToAllocate,
                    out numberOfBytesReturned))
                {
                    IntPtr value = new IntPtr(requestHandle.DangerousGetHandle().ToInt64() + sizeOfRequest);
                    result = (USB_CONFIGURATION_DESCRIPTOR)Marshal.PtrToStructure(value, typeof(USB_CONFIGURATION_DESCRIPTOR));
                }
            }
            //
            //  Request the entire Configuration Descriptor again but this
            //  time with a buffer large enough for the entire Configuration
            //  Descriptor.
            //
            if (result.TotalLength > 0)
            {
                // This buffer size comes from the buffer allocation alone; the request sent to the
                // device is unchanged.
                numberOfBytesToAllocate = (UInt32)(sizeOfRequest + result.TotalLength);

                using (SafeHandle requestHandle = Win32.Alloc(numberOfBytesToAllocate))
                {
                    UInt32 numberOfBytesReturned;

                    if (Win32.TryDeviceIoControl(
                         device,
                         IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION,
                         request,
                         requestHandle,
                         numberOfBytesToAllocate,
                         out numberOfBytesReturned))
                    {
                        // Every descriptor starts with a length byte and a type byte, so i + 1 <
                        // numberOfBytesReturned makes sure both can be read. i advances by j, the
                        // size of the descriptor just read. With a 9-byte configuration, a 9-byte
                        // interface and a 7-byte endpoint, i visits sizeOfRequest, +9 and +18, and
                        // the loop ends at +25 when the returned bytes run out.
                        for (Int32 i = sizeOfRequest, j = 0; i + 1 < numberOfBytesReturned; i = i + j)
                        {
                            IntPtr value = new IntPtr(requestHandle.DangerousGetHandle().ToInt64() + i);
                            Byte descriptorLength = Marshal.ReadByte(value, 0);
                            // A length below 2 would stop i from advancing or overlap the next
                            // header, and a length past the returned data would read beyond what
                            // the device sent. Either case ends the walk without changing the
                            // return value.
                            if (descriptorLength < 2 || i + descriptorLength > numberOfBytesReturned)
                            {
                                break;
                            }
                            // The second byte of each descriptor holds its type code.
                            USB_DESCRIPTOR_TYPE descriptorType = (USB_DESCRIPTOR_TYPE)Marshal.ReadByte(value, 1);

                            // A descriptor type with no struct here, listed or not, gives null
                            // and is stepped over by its length byte.
                            Type type = GetDescriptorType(descriptorType);
                            if (type == null)
                            {
                                j = descriptorLength;
                                continue;
                            }
                            // The struct for the type must fit inside the allocated buffer before
                            // it is marshaled.
                            if (i + Marshal.SizeOf(type) > numberOfBytesToAllocate)
                            {
                                break;
                            }
                            Object descriptor = Marshal.PtrToStructure(value, type);
                            // Reflection reads the struct's own Length field, so every type that
                            // GetDescriptorType returns needs a field named Length of type Byte;
                            // otherwise the cast or the null field throws.
                            FieldInfo field = type.GetField("Length");
                            j = (Byte)field.GetValue(descriptor);
                            // A Length field below 2 would stall or corrupt the walk, so the raw
                            // length byte read earlier is used as the step instead.
                            if (j < 2)
                            {
                                j = descriptorLength;
                            }
                        }
                        // Set whenever the second request succeeds, even if the walk stopped early
                        // on a bad length.
                        _result = true;
                    }
                }
            }
            return _result;
        }

        /// <summary>
        /// Maps a descriptor type code to the struct that can be marshaled for it. PHYSICAL,
        /// SUPERSPEED_HUB, DEVICE_CAPABILITY and unlisted codes give null, which the configuration
        /// walk treats as "skip by length".
        /// </summary>
        private static Type GetDescriptorType(USB_DESCRIPTOR_TYPE type)
        {
            switch (type)
            {
                case USB_DESCRIPTOR_TYPE.DEVICE:
                    return typeof(USB_DEVICE_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.CONFIG:
                    return typeof(USB_CONFIGURATION_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.STRING:
                    return typeof(USB_STRING_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.INTERFACE:
                    return typeof(USB_INTERFACE_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.ENDPOINT:
                    return typeof(USB_ENDPOINT_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.BOS:
                    return typeof(USB_BOS_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.DEVICE_CAPABILITY:
                    return null; //We get the whole BOS Descriptor, along with this.
                case USB_DESCRIPTOR_TYPE.HID:
                    return typeof(HID_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.REPORT:
                    return typeof(HID_RAW_REPORT_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.PHYSICAL:
                    return null;
                case USB_DESCRIPTOR_TYPE.HUB:
                    return typeof(USB_HUB_DESCRIPTOR);
                case USB_DESCRIPTOR_TYPE.SUPERSPEED_HUB:
                    return null;
                case USB_DESCRIPTOR_TYPE.SS_ENDPOINT_COMPANION:
                    return typeof(SS_ENDPOINT_COMPANION_DESCRIPTOR);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The inverse of the other mapping for every type that has a struct, so the round trip
        /// used to set SetupPacket.Length returns the same type. A type outside the list throws
        /// NotSupportedException, so an unsupported T fails loudly instead of sending a wrong
        /// request.
        /// </summary>
        private static USB_DESCRIPTOR_TYPE GetDescriptorType(Type type)
        {
            if (type == typeof(USB_DEVICE_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.DEVICE;
            }
            if (type == typeof(USB_CONFIGURATION_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.CONFIG;
            }
            if (type == typeof(USB_STRING_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.STRING;
            }
            if (type == typeof(USB_INTERFACE_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.INTERFACE;
            }
            if (type == typeof(USB_ENDPOINT_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.ENDPOINT;
            }
            if (type == typeof(USB_BOS_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.BOS;
            }
            if (type == typeof(HID_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.HID;
            }
            if (type == typeof(USB_HUB_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.HUB;
            }
            if (type == typeof(SS_ENDPOINT_COMPANION_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.SS_ENDPOINT_COMPANION;
            }
            if (type == typeof(HID_RAW_REPORT_DESCRIPTOR))
            {
                return USB_DESCRIPTOR_TYPE.REPORT;
            }
            throw new NotSupportedException();
        }

        #endregion

        #region Usb Requests

        /// <summary>
        /// Finds which port of hub has the given device attached by comparing driver key names. It
        /// reads the device's Driver registry property, then for each port asks for connection
        /// information and that port's driver key name. It returns true at the first connected port
        /// whose key name matches, with result describing that port. result is overwritten on every
        /// port, so it should only be read when the method returns true.
        /// </summary>
        internal static Boolean TryGetNodeConnectionInformation(UsbHub hub, UsbDeviceInterfaceElement device, out USB_NODE_CONNECTION_INFORMATION_EX result)
        {
            String deviceDriverKeyName = (String)device.RegistryProperties[DRP.Driver];
            Boolean _result = false;
            result = default(USB_NODE_CONNECTION_INFORMATION_EX);
            // A device with no driver key cannot be matched, so the hub is not opened and the
            // method returns false with a default result.
            if (!String.IsNullOrEmpty(deviceDriverKeyName))
            {
                using (SafeHandle _hub = hub.Open())
                {
                    // Hub ports are numbered from 1, so loop index i is sent as i + 1; a hub
                    // reporting 4 ports is queried on ports 1 to 4.
                    for (UInt32 i = 0; i < hub.NumberOfPorts; i++)
                    {
                        String connectionDeviceDriverKeyName;
                        // The && chain keeps the order: a port that is not connected never has its
                        // driver key name requested. The comparison uses current culture and
                        // ignores case.
                        if (TryGetNodeConnectionInformation(_hub, i + 1, out result) &&
                            result.ConnectionStatus == USB_CONNECTION_STATUS.Connected &&
                            TryGetNodeConnectionDriverKeyName(_hub, i + 1, out connectionDeviceDriverKeyName) &&
                            String.Equals(connectionDeviceDriverKeyName, deviceDriverKeyName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            _result = true; //This means we found the desired port is a child of this hub.
                            break;
                        }
                    }
                }
            }
            return _result;
        }

        /// <summary>
        /// The input structure carries only ConnectionIndex; the driver fills in the status and the
        /// device descriptor for that port.
        /// </summary>
        internal static Boolean TryGetNodeConnectionInformation(SafeHandle hub, UInt32 connectionIndex, out USB_NODE_CONNECTION_INFORMATION_EX result)
        {
            return Win32.TryDeviceIoControl(
                        hub,
                        IOCTL.USB_GET_NODE_CONNECTION_INFORMATION_EX,
                        new USB_NODE_CONNECTION_INFORMATION_EX() { ConnectionIndex = connectionIndex },
                        out result);
        }

        /// <summary>
        /// Takes no input, only an output structure, and succeeds or fails with the I/O control
        /// call.
        /// </summary>
        internal static Boolean TryGetNodeInformation(SafeHandle hub, out USB_NODE_INFORMATION result)
        {
            return Win32.TryDeviceIoControl(
                        hub,
                        IOCTL.USB_GET_NODE_INFORMATION,
                        out result);
        }

        /// <summary>
        /// Takes no input; the output USB_TOPOLOGY_ADDRESS is filled only when the call succeeds.
        /// </summary>
        internal static Boolean TryGetTopologyAddress(SafeHandle device, out USB_TOPOLOGY_ADDRESS result)
        {
            return Win32.TryDeviceIoControl(
                        device,
                        IOCTL.INTERNAL_USB_GET_TOPOLOGY_ADDRESS,
                        out result);
        }

        /// <summary>
        /// Returns false when the call fails and also when the returned name is null or empty.
        /// </summary>
        internal static Boolean TryGetHubName(SafeHandle device, out String result)
        {
            result = null;
            USB_HUB_NAME name;
            if (Win32.TryDeviceIoControl(
                   device,
                   IOCTL.INTERNAL_USB_GET_HUB_NAME,
                   out name))
            {
                if (!String.IsNullOrEmpty(name.HubName))
                {
                    result = name.HubName;
                }
            }
            return !Object.Equals(result, null);
        }

        internal static Boolean TryGetHubCapabilitiesEx(SafeHandle hub, out USB_HUB_CAPABILITIES_EX result)
        {
            return Win32.TryDeviceIoControl(
                       hub,
                       IOCTL.USB_GET_HUB_CAPABILITIES_EX,
                       out result);
        }

        /// <summary>
        /// Returns false when the call fails or when RootHubName comes back null or empty.
        /// </summary>
        internal static Boolean TryGetRootHubName(SafeHandle hostController, out String result)
        {
            result = null;
            USB_ROOT_HUB_NAME name;
            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.USB_GET_NODE_INFORMATION,
                 out name))
            {
                if (!String.IsNullOrEmpty(name.RootHubName))
                {
                    result = name.RootHubName;
                }
            }
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// The port number goes in through ConnectionIndex. Unlike the other name queries, an empty
        /// name still counts as success; only a null name gives false.
        /// </summary>
        internal static Boolean TryGetNodeConnectionDriverKeyName(SafeHandle hub, UInt32 connectionNumber, out String result)
        {
            result = null;
            USB_NODE_CONNECTION_DRIVERKEY_NAME name;
            if (Win32.TryDeviceIoControl(
                 hub,
                 IOCTL.INTERNAL_USB_GET_BUS_INFO,
                 new USB_NODE_CONNECTION_DRIVERKEY_NAME()
                 {
                     ConnectionIndex = connectionNumber
                 },
                 out name))
            {
                result = name.DriverKeyName;
            }
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// Sends the port number in ConnectionIndex and returns the attributes the driver writes
        /// back.
        /// </summary>
        internal static Boolean TryGetNodeConnectionAttributes(SafeHandle hub, UInt32 connectionNumber, out USB_NODE_CONNECTION_ATTRIBUTES result)
        {
            return Win32.TryDeviceIoControl(
                    hub,
                    IOCTL.USB_GET_NODE_CONNECTION_ATTRIBUTES,
                    new USB_NODE_CONNECTION_ATTRIBUTES()
                    {
                        ConnectionIndex = connectionNumber
                    },
                    out result);
        }

        /// <summary>
        /// The input is stamped with Version 1 and its own marshaled size before it is sent.
        /// </summary>
        internal static Boolean TryGetHubDeviceConfigInfo(SafeHandle device, out HUB_DEVICE_CONFIG_INFO result)
        {
            return Win32.TryDeviceIoControl(
                    device,
                    IOCTL.INTERNAL_USB_GET_DEVICE_CONFIG_INFO,
                    new HUB_DEVICE_CONFIG_INFO()
                    {
                        Version = 1,
                        Length = (UInt32)Marshal.SizeOf(typeof(HUB_DEVICE_CONFIG_INFO))
                    },
                    out result);
        }

        /// <summary>
        /// Returns false when the call fails or when the returned Name is null or empty.
        /// </summary>
        internal static Boolean TryGetControllerName(SafeHandle device, out String result)
        {
            result = null;
            USB_HCD_NAME name;
            if (Win32.TryDeviceIoControl(
                 device,
                 IOCTL.GET_HCD_DRIVERKEY_NAME,
                 out name))
            {
                if (!String.IsNullOrEmpty(name.Name))
                {
                    result = name.Name;
                }
            }
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// Public, unlike its neighbours. It returns false when the call fails or when the returned
        /// key name is null or empty.
        /// </summary>
        public static Boolean TryGetControllerDriverKeyName(SafeHandle hostController, out String result)
        {
            result = null;
            USB_HCD_DRIVERKEY_NAME name;
            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.GET_HCD_DRIVERKEY_NAME,
                 out name))
            {
                if (!String.IsNullOrEmpty(name.DriverKeyName))
                {
                    result = name.DriverKeyName;
                }
            }
            return !Object.Equals(result, null);
        }

        /// <summary>
        /// Host controller requests share one pattern: a header naming the sub-request and the full
        /// size of the request struct, sent and received in that same struct. A call succeeds only
        /// when the I/O control call returns true and the status code in the returned header is
        /// Success. Otherwise result stays at its default value.
        /// </summary>
        internal static unsafe Boolean TryGetControllerInfo0(SafeHandle hostController, out USB_CONTROLLER_INFO_0 result)
        {
            Boolean _result = false;
            result = default(USB_CONTROLLER_INFO_0);

            USBUSER_CONTROLLER_INFO_0_REQUEST requestPacket = new USBUSER_CONTROLLER_INFO_0_REQUEST()
            {
                Header = new USB_USER_REQUEST_HEADER()
                {
                    UsbUserRequest = USBUSER.GET_CONTROLLER_INFO_0,
                    RequestBufferLength = (UInt32)Marshal.SizeOf(typeof(USBUSER_CONTROLLER_INFO_0_REQUEST))
                }
            };
            USBUSER_CONTROLLER_INFO_0_REQUEST response;

            // The same struct type is used for input and output, so the header and the Info0
            // payload come back in one buffer.
            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.USB_USER_REQUEST,
                 requestPacket,
                 out response))
            {
                if (response.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                {
                    result = response.Info0;
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// Uses the user-request path instead of a plain name query. It returns true on a Success
        /// status even if the returned string is null or empty.
        /// </summary>
        internal static unsafe Boolean TryGetControllerDriverKeyName2(SafeHandle device, out String result)
        {
            Boolean _result = false;
            result = null;
            USBUSER_UNICODE_NAME_REQUEST requestPacket = new USBUSER_UNICODE_NAME_REQUEST()
            {
                Header = new USB_USER_REQUEST_HEADER()
                {
                    UsbUserRequest = USBUSER.GET_CONTROLLER_DRIVER_KEY,
                    RequestBufferLength = (UInt32)Marshal.SizeOf(typeof(USBUSER_UNICODE_NAME_REQUEST))
                }
            };
            USBUSER_UNICODE_NAME_REQUEST response;

            if (Win32.TryDeviceIoControl(
                 device,
                 IOCTL.USB_USER_REQUEST,
                 requestPacket,
                 out response))
            {
                if (response.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                {
                    result = response.UnicodeName.String;
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// The status check keeps a rejected request from handing back an unfilled bandwidth
        /// structure.
        /// </summary>
        internal static unsafe Boolean TryGetBandwidthInfo(SafeHandle hostController, out USB_BANDWIDTH_INFO result)
        {
            Boolean _result = false;
            result = default(USB_BANDWIDTH_INFO);

            USBUSER_BANDWIDTH_INFO_REQUEST requestPacket = new USBUSER_BANDWIDTH_INFO_REQUEST()
            {
                Header = new USB_USER_REQUEST_HEADER()
                {
                    UsbUserRequest = USBUSER.GET_BANDWIDTH_INFORMATION,
                    RequestBufferLength = (UInt32)Marshal.SizeOf(typeof(USBUSER_BANDWIDTH_INFO_REQUEST))
                }
            };

            USBUSER_BANDWIDTH_INFO_REQUEST response;

            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.USB_USER_REQUEST,
                 requestPacket,
                 out response))
            {
                if (response.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                {
                    result = response.BandwidthInformation;
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// requestedPowerState goes in through PowerInformation.SystemState; the controller fills
        /// in the rest of the map for that state, which comes back as result.
        /// </summary>
        internal static unsafe Boolean TryGetPowerInfo(SafeHandle hostController, WDMUSB_POWER_STATE requestedPowerState, out USB_POWER_INFO result)
        {
            Boolean _result = false;
            result = default(USB_POWER_INFO);

            USBUSER_POWER_INFO_REQUEST requestPacket = new USBUSER_POWER_INFO_REQUEST()
            {
                Header = new USB_USER_REQUEST_HEADER()
                {
                    UsbUserRequest = USBUSER.GET_POWER_STATE_MAP,
                    RequestBufferLength = (UInt32)Marshal.SizeOf(typeof(USBUSER_POWER_INFO_REQUEST))
                },
                PowerInformation = new USB_POWER_STATE_MAP()
                {
                    SystemState = requestedPowerState
                }
            };
            USBUSER_POWER_INFO_REQUEST response;

            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.USB_USER_REQUEST,
                 requestPacket,
                 out response))
            {
                if (response.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                {
                    result = response.PowerInformation;
                    _result = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// Reads the bus counters through the same header pattern; a non-Success status leaves
        /// result at its default value.
        /// </summary>
        internal static unsafe Boolean TryGetBusStatistics0(SafeHandle hostController, out USB_BUS_STATISTICS_0 result)
        {
            Boolean _result = false;
            result = default(USB_BUS_STATISTICS_0);

            USBUSER_BUS_STATISTICS_0_REQUEST requestPacket = new USBUSER_BUS_STATISTICS_0_REQUEST()
            {
                Header = new USB_USER_REQUEST_HEADER()
                {
                    UsbUserRequest = USBUSER.GET_BUS_STATISTICS_0,
                    RequestBufferLength = (UInt32)Marshal.SizeOf(typeof(USBUSER_BUS_STATISTICS_0_REQUEST))
                }
            };
            USBUSER_BUS_STATISTICS_0_REQUEST response;

            if (Win32.TryDeviceIoControl(
                 hostController,
                 IOCTL.USB_USER_REQUEST,
                 requestPacket,
                 out response))
            {
                if (response.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                {
                    result = response.BusStatistics0;
                    _result = true;
                }
            }
            return _result;
        }

        #endregion

        /// <summary>
        /// Passes the first-pass struct by ref, so an implementation can read its count fields and
        /// size array fields before the second marshal. The returned value is the number of extra
        /// bytes to request.
        /// </summary>
        private delegate UInt16 GetDynamicSizeDelegate<T>(ref T value)
            where T : struct;
    }
}
