/*
 * Finds USB devices and USB-backed serial ports by vendor and product id, and reads descriptors,
 * names, statistics and power data from host controllers, hubs and their ports through device I/O
 * control requests. Descriptor reads go through TryGetDescriptor<T>: the two GetDescriptorType
 * overloads turn T into a type code and back into a struct whose size sets the transfer length,
 * and the thin per-descriptor wrappers pass index 0. Host controller queries share one pattern,
 * where a request struct carries a header with a request code and its own size, and success needs
 * both the control call and a Success status in the returned header. The class keeps no mutable
 * state; callers own the handles they pass, and only IsRootHub(string) opens and closes a handle
 * itself.
 */
namespace System.Native.DeviceManagement.Usb
{
    #region using Directives

    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Native.DeviceManagement.Hid.Headers;
    using System.Native.DeviceManagement.Headers;
    using System.Native.DeviceManagement.SerialAndParallelPort;
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    #endregion

    /// <summary>
    /// Provides interactions with the <see cref="Usb"/> facility.
    /// </summary>
    public static class UsbDeviceManager
    {
        #region Private Delegates

        /// <summary>
        /// Lets TryGetDynamicSizedDescriptor learn how many bytes a descriptor carries past its
        /// fixed struct. The callee gets the first, fixed-size read by reference, so it can also
        /// prepare the value (GetDynamicSize allocates its list there), and returns the extra byte
        /// count that is added to the request length.
        /// </summary>
        private delegate ushort GetDynamicSizeDelegate<T>(ref T value) where T : struct;

        #endregion

        #region Internal Consts

        /// <summary>Returns <c>2048</c></summary>
        internal const int BUFFER_SIZE = 2 * 1024;

        /// <summary>Returns <c>255</c></summary>
        internal const int MAXIMUM_USB_STRING_LENGTH = 255;

        /// <summary>Returns <c>@"\WVID_(?&lt;VID&gt;[0-9A-F]{4})\WPID_(?&lt;PID&gt;[0-9A-F]{4})\W|\WPID_(?&lt;PID&gt;[0-9A-F]{4})\WVID_(?&lt;VID&gt;[0-9A-F]{4})\W"</c></summary>
        private const string VENDOR_ID_AND_PRODUCT_ID_CAPTURE_PATTERN = @"\WVID_(?<VID>[0-9A-F]{4})\WPID_(?<PID>[0-9A-F]{4})\W|\WPID_(?<PID>[0-9A-F]{4})\WVID_(?<VID>[0-9A-F]{4})\W";

        #endregion

        #region Public Consts

        /// <summary>Returns <c>@"\W"</c></summary>
        private const string NON_ALPHA_NUMERIC_CHARACTER_PATTERN = @"\W";

        /// <summary>Returns <c>@"PID_(?&lt;PID&gt;[0-9A-F]{4})"</c></summary>
        private const string PRODUCT_ID_CAPTURE_PATTERN = @"PID_(?<PID>[0-9A-F]{4})";

        /// <summary>Returns <c>@"VID_(?&lt;VID&gt;[0-9A-F]{4})"</c></summary>
        private const string VENDOR_ID_CAPTURE_PATTERN = @"VID_(?<VID>[0-9A-F]{4})";

        /// <summary>Returns <c>"USB"</c>.</summary>
        /// <remarks>
        /// <para>This registry key is normally used to store information about Universal Serial Bus compatibility and
        /// is installed by USB system software. This key contains information about USB devices that have been
        /// previously attached to this system. Specific values vary with the version of USB system software or the
        /// type of controller(s) in the computer.</para>
        /// <para>The USB registry keys identify the system software version and provide debug information that can be
        /// used to assist the user with performance and troubleshooting issues.</para>
        /// </remarks>
        internal const string REGSTR_KEY_USB = "USB";

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether a device with the specified device information exists.
        /// </summary>
        /// <param name="vendorId">The vendor id associated to the <see cref="Usb"/> device.</param>
        /// <param name="productId">The product id associated to the <see cref="Usb"/> device.</param>
        /// <param name="devicePath">The device path value.</param>
        /// <returns>
        /// <c>true</c> with the given device information, else <c>false</c>.
        /// </returns>
        public static bool DeviceExists(ushort vendorId, ushort productId, string devicePath)
        {
            // Stays false when no device has both ids, when the id search fails, or when no match
            // has the given path.
            var result = false;
            IUsbDevice[] devices;

            // TryGetDevices leaves devices null and returns false when nothing matches, so the
            // loop only runs on a non-empty array.
            if (TryGetDevices(vendorId, productId, out devices))
            {
                foreach (var device in devices)
                {
                    // Paths are compared ordinally and case-insensitively; once one device
                    // matches, the rest are still walked but cannot change the result.
                    if (!result && String.Equals(device.DevicePath, devicePath, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a descriptor type code to the struct used to marshal it. A null result means no
        /// struct is mapped for that type, listed or not.
        /// </summary>
        private static Type GetDescriptorType(USB_DESCRIPTOR_TYPE type)
        {
            Type result;

            switch (type)
            {
                case USB_DESCRIPTOR_TYPE.DEVICE:
                    {
                        result = typeof(USB_DEVICE_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.CONFIG:
                    {
                        result = typeof(USB_CONFIGURATION_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.STRING:
                    {
                        result = typeof(USB_STRING_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.INTERFACE:
                    {
                        result = typeof(USB_INTERFACE_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.ENDPOINT:
                    {
                        result = typeof(USB_ENDPOINT_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.BOS:
                    {
                        result = typeof(USB_BOS_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.HID:
                    {
                        result = typeof(HID_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.REPORT:
                    {
                        result = typeof(HID_RAW_REPORT_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.PHYSICAL:
                    {
                        result = null;
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.HUB:
                    {
                        result = typeof(USB_HUB_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.SUPERSPEED_HUB:
                    {
                        result = null;
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.SS_ENDPOINT_COMPANION:
                    {
                        result = typeof(SS_ENDPOINT_COMPANION_DESCRIPTOR);
                        break;
                    }

                case USB_DESCRIPTOR_TYPE.DEVICE_CAPABILITY:
                    {
                        result = null;
                        break;
                    }

                default:
                    {
                        result = null;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Reverse of the overload above for the ten types that map to a struct, so a round trip
        /// from struct type to code and back returns the same struct type.
        /// TryGetDescriptor&lt;T&gt; and TryGetDynamicSizedDescriptor&lt;T&gt; rely on that round
        /// trip to size their transfers.
        /// </summary>
        private static USB_DESCRIPTOR_TYPE GetDescriptorType(Type type)
        {
            USB_DESCRIPTOR_TYPE result;

            if (type == typeof(USB_DEVICE_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.DEVICE;
            }
            else if (type == typeof(USB_CONFIGURATION_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.CONFIG;
            }
            else if (type == typeof(USB_STRING_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.STRING;
            }
            else if (type == typeof(USB_INTERFACE_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.INTERFACE;
            }
            else if (type == typeof(USB_ENDPOINT_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.ENDPOINT;
            }
            else if (type == typeof(USB_BOS_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.BOS;
            }
            else if (type == typeof(HID_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.HID;
            }
            else if (type == typeof(USB_HUB_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.HUB;
            }
            else if (type == typeof(SS_ENDPOINT_COMPANION_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.SS_ENDPOINT_COMPANION;
            }
            else if (type == typeof(HID_RAW_REPORT_DESCRIPTOR))
            {
                result = USB_DESCRIPTOR_TYPE.REPORT;
            }
            else
            {
                // Any other struct type throws, so TryGetDescriptor<T> and
                // TryGetDynamicSizedDescriptor<T> raise NotSupportedException for an unmapped T
                // instead of returning false.
                throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// Returns an enumeration of the <see cref="Usb"/> device that has the given vendor and product ids.
        /// </summary>
        /// <param name="vendorId">The vendor id associated to the <see cref="Usb"/> device.</param>
        /// <param name="productId">The product id associated to the <see cref="Usb"/> device.</param>
        /// <returns>
        /// An enumeration of the <see cref="Usb"/> device that has the specified vendor and product ids.
        /// </returns>
        public static IUsbDevice[] GetDevices(ushort vendorId, ushort productId)
        {
            IUsbDevice[] result;
            // Returns null, not an empty array, when no device has both ids.
            return TryGetDevices(vendorId, productId, out result) ? result : null;
        }

        private static ushort GetDynamicSize(ref HID_DESCRIPTOR value)
        {
            // Writes the array into the caller's value through the reference, sized to the count
            // from the fixed-size read, so the later re-read has room for each entry.
            value.DescriptorList = new HID_DESCRIPTOR_DESC_LIST[value.NumDescriptors];
            // Extra bytes past the fixed struct: the element size times the count, so a count of 3
            // gives three element sizes, and a count of 0 (as after a failed first read) gives 0
            // extra bytes.
            return (ushort)(Marshal.SizeOf(typeof(HID_DESCRIPTOR_DESC_LIST)) * value.NumDescriptors);
        }

        public static IEnumerable<string> GetUsbSerialPortNames(ushort vendorId, ushort productId)
        {
            var result = new List<string>();

            // Walks every COM port interface; only ports whose objects are SerialPortDevice are
            // examined.
            foreach (var serialPort in DeviceInfoSet.GetDevices(SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT).OfType<SerialPortDevice>())
            {
                // The vendor and product ids are read from the parent node's device id, not from
                // the port itself.
                var parent = serialPort.ParentNode.DeviceId;

                // Only parents whose device id begins with "USB\", in any case, are parsed; other
                // parent buses are skipped.
                if (parent.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                {
                    ushort parsedVendorId, parsedProductId;

                    // For a parent id such as USB\VID_1234&PID_ABCD\5&2F the parse gives vendor
                    // 0x1234 (4660) and product 0xABCD (43981).
                    if (TryParseVendorIdAndProductId(parent, out parsedVendorId, out parsedProductId))
                    {
                        if (parsedVendorId == vendorId && parsedProductId == productId)
                        {
                            result.Add(serialPort.PortName);
                        }
                    }
                }
            }

            // An empty list, not null, comes back when no port matches.
            return result;
        }

        [DebuggerHidden, DebuggerStepThrough]
        /// <summary>
        /// The element plugged into each port of a hub, found by the driver key name the hub
        /// reports for the port; a port with nothing plugged in stays null.
        /// </summary>
        internal static IUsbDeviceInterfaceElement[] GetPorts(SafeHandle hub, byte numberOfPorts)
        {
            // Devices come first and hubs after, so when a device and a hub share a driver key
            // name, FirstOrDefault below picks the device.
            var elements = SystemDeviceInterfaces.Usb.Devices.Cast<IUsbDeviceInterfaceElement>().Concat(SystemDeviceInterfaces.Usb.Hubs).ToList();
            var result = new IUsbDeviceInterfaceElement[numberOfPorts];
            // Ports are numbered from 1, so port p lands in slot p - 1; with 4 ports, ports 1 to 4
            // fill slots 0 to 3, and a count of 0 gives an empty array.
            for (uint port = 1; port <= numberOfPorts; port++)
            {
                string driverKeyName;
                // A port whose name cannot be read, or whose name matches no element (compared
                // ordinally and case-insensitively), keeps a null slot.
                if (TryGetNodeConnectionDriverKeyName(hub, port, out driverKeyName))
                    result[port - 1] = elements.FirstOrDefault(x => string.Equals(x.Driver, driverKeyName, StringComparison.OrdinalIgnoreCase));
            }
            return result;
        }

        [DebuggerHidden, DebuggerStepThrough]
        internal static bool IsRootHub(ref SP_DEVINFO_DATA deviceInfoData)
        {
            // True exactly when the device node at this devinfo's instance reports address 0.
            return (new DeviceNode(deviceInfoData.DevInst)).Address == 0;
        }

        [DebuggerHidden, DebuggerStepThrough]
        internal static bool IsRootHub(string devicePath)
        {
            var result = false;

            // The handle is opened read/write with shared read/write access and disposed by the
            // using block, whatever the query returns.
            using (var hubHandle = DeviceManager.OpenDevice(devicePath, FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.NONE))
            {
                USB_HUB_CAPABILITIES_EX hubCapabilities;
                if (TryGetHubCapabilitiesEx(hubHandle, out hubCapabilities))
                {
                    // Stays false when the capability query fails, so an unreadable hub is
                    // reported as not a root hub.
                    result = (hubCapabilities.CapabilityFlags & USB_HUB_CAP_FLAGS.HubIsRoot) != 0;
                }
            }

            return result;
        }

        internal static ManufacturerProductAndSerialNumber GetManufacturerProductAndSerialNumber(SafeHandle device, USB_NODE_CONNECTION_INFORMATION_EX nodeConnectionInformation)
        {
            string manufacturer;
            // Each of the three strings is read separately, so one missing string (for example a
            // zero index in the device descriptor) leaves only that value null.
            if (!TryGetStringDescriptor(device, nodeConnectionInformation.ConnectionIndex, nodeConnectionInformation.DeviceDescriptor.ManufacturerIndex, out manufacturer))
            {
                manufacturer = null;
            }

            string product;
            if (!TryGetStringDescriptor(device, nodeConnectionInformation.ConnectionIndex, nodeConnectionInformation.DeviceDescriptor.ProductIndex, out product))
            {
                product = null;
            }

            string serialNumber;
            if (!TryGetStringDescriptor(device, nodeConnectionInformation.ConnectionIndex, nodeConnectionInformation.DeviceDescriptor.SerialNumberIndex, out serialNumber))
            {
                serialNumber = null;
            }

            // All three values may be null; the returned object is built either way.
            return new ManufacturerProductAndSerialNumber(manufacturer, product, serialNumber);
        }
        #endregion

        #region Internal Methods

        /// <summary>Gets the bandwidth information associated to the supplied <see cref="SafeHandle"/> to a host controller.</summary>
        /// <param name="hostController">The host controller.</param>
        /// <param name="result">When this method returns, the out parameter will contain the bandwidth information associated to the host controller.</param>
        /// <returns><c>true</c> if the bandwidth information was retrieved, else <c>false</c>.</returns>
        internal static bool TryGetBandwidthInfo(SafeHandle hostController, out USB_BANDWIDTH_INFO result)
        {
            var retorno = false;
            // The out value is set first so that a null or invalid handle, or a failed call,
            // returns the default struct.
            result = default(USB_BANDWIDTH_INFO);

            if (hostController != null && !hostController.IsInvalid)
            {
                // The same struct type serves as request and response; its header names the
                // request and gives the size of the whole struct as the buffer length.
                var requestBandwidthInfo = new USBUSER_BANDWIDTH_INFO_REQUEST
                {
                    Header =
                        {
                            UsbUserRequest = USBUSER.GET_BANDWIDTH_INFORMATION,
                            RequestBufferLength = Marshal.SizeOf(typeof(USBUSER_BANDWIDTH_INFO_REQUEST))
                        }
                };

                USBUSER_BANDWIDTH_INFO_REQUEST responseBandwidthInfo;
                // The call can succeed while the driver rejects the request, so both the call and
                // the header status below must pass.
                if (Win32.TryDeviceIoControl(hostController, IOCTL.USB_USER_REQUEST, requestBandwidthInfo, out responseBandwidthInfo))
                {
                    // Only a Success status copies the data; any other status returns false with
                    // the default struct.
                    if (responseBandwidthInfo.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                    {
                        result = responseBandwidthInfo.BandwidthInformation;
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        internal static bool TryGetBosDescriptor(SafeHandle device, uint connectionIndex, out USB_BOS_DESCRIPTOR result)
        {
            // Reads descriptor index 0 on the given port through TryGetDescriptor<T>, which checks
            // the handle.
            return TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        internal static bool TryGetBusStatistics0(SafeHandle hostController, out USB_BUS_STATISTICS_0 result)
        {
            var retorno = false;
            result = default(USB_BUS_STATISTICS_0);

            if (hostController != null && !hostController.IsInvalid)
            {
                var request0 = new USBUSER_BUS_STATISTICS_0_REQUEST
                {
                    Header =
                        {
                            UsbUserRequest = USBUSER.GET_BUS_STATISTICS_0,
                            RequestBufferLength = Marshal.SizeOf(typeof(USBUSER_BUS_STATISTICS_0_REQUEST))
                        }
                };

                USBUSER_BUS_STATISTICS_0_REQUEST response0;
                // Same request and status checks as TryGetBandwidthInfo, with the bus statistics
                // request code.
                if (Win32.TryDeviceIoControl(hostController, IOCTL.USB_USER_REQUEST, request0, out response0))
                {
                    if (response0.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                    {
                        result = response0.BusStatistics0;
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        internal static bool TryGetConfigurationDescriptor(SafeHandle device, uint connectionIndex, out USB_CONFIGURATION_DESCRIPTOR result)
        {
            return TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        internal static bool TryGetConfigurationDescriptor(SafeHandle device, USB_DESCRIPTOR_REQUEST request, out USB_CONFIGURATION_DESCRIPTOR result)
        {
            var retorno = false;
            result = default(USB_CONFIGURATION_DESCRIPTOR);

            if (device != null && !device.IsInvalid)
            {
                var requestLength = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
                // The output buffer holds the request header followed by the descriptor bytes, so
                // its size is the header size plus the length asked for in the setup packet.
                var totalLength = requestLength + request.SetupPacket.Length;

                using (var buffer = Win32.Alloc(totalLength))
                {
                    int bytesTransfered;
                    // This first read gets only the fixed configuration header, whose TotalLength
                    // gives the size of the full set of descriptors.
                    if (Win32.TryDeviceIoControl(device, IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, request, buffer, totalLength, out bytesTransfered))
                    {
                        // The descriptor bytes start right after the request header, at offset
                        // requestLength in the buffer.
                        var pointer = Win32.Add(buffer.DangerousGetHandle(), requestLength);
                        result = (USB_CONFIGURATION_DESCRIPTOR)Marshal.PtrToStructure(pointer, typeof(USB_CONFIGURATION_DESCRIPTOR));
                    }
                }


                // A failed first read leaves TotalLength at 0, which skips the second read and
                // returns false.
                if (result.TotalLength > 0)
                {
                    // Regrows the buffer to hold the whole set; with TotalLength 34 the buffer is
                    // requestLength + 34 bytes.
                    totalLength = requestLength + result.TotalLength;

                    using (var buffer = Win32.Alloc(totalLength))
                    {
                        int bytesTransfered;
                        // The same request is sent again; only the output buffer is larger this
                        // time.
                        if (Win32.TryDeviceIoControl(device, IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, request, buffer, totalLength, out bytesTransfered))
                        {
                            // Walks descriptors by offset; the bound keeps at least two bytes, the
                            // length and type bytes, in reach of each step.
                            for (var i = requestLength; i < (bytesTransfered - 1); )
                            {
                                var pointer = Win32.Add(buffer.DangerousGetHandle(), i);

                                // Byte 1 of each descriptor is its type code and byte 0 is its
                                // length.
                                var descriptorType = (USB_DESCRIPTOR_TYPE)Marshal.ReadByte(pointer, 1);
                                // A type with no mapped struct (PHYSICAL, SUPERSPEED_HUB,
                                // DEVICE_CAPABILITY) or an unlisted type yields null here, and
                                // such a descriptor is stepped over by its length byte at offset 0.
                                var type = GetDescriptorType(descriptorType);

                                if (type == null)
                                {
                                    i += Marshal.ReadByte(pointer, 0);
                                    continue;
                                }

                                // A mapped descriptor is marshalled into its struct so its length
                                // can be read.
                                var instance = Marshal.PtrToStructure(pointer, type);
                                // Each mapped struct needs a public field named Length holding a
                                // byte; a missing field makes GetValue fail on null, and another
                                // field type fails the cast below.
                                var lengthField = type.GetField("Length");

                                // Steps by the descriptor's own length: a 9-byte descriptor at
                                // requestLength moves i to requestLength + 9, where the next
                                // descriptor starts.
                                i += (byte)lengthField.GetValue(instance);
                            }

                            // True follows the second transfer succeeding; result still holds the
                            // header from the first read.
                            retorno = true;
                        }
                    }
                }
            }

            return retorno;
        }

        /// <summary>Gets the host controller driver key name associated to the supplied <see cref="SafeHandle"/> to a host controller.</summary>
        /// <param name="hostController">The host controller.</param>
        /// <param name="result">When this method returns, the out parameter will contain the host controller driver key name.</param>
        /// <returns><c>true</c> if the host controller driver key name was retrieved, else <c>false</c>.</returns>
        public static bool TryGetControllerDriverKeyName(SafeHandle hostController, out string result)
        {
            result = null;

            USB_HCD_DRIVERKEY_NAME driverkeyName;
            if (hostController != null && !hostController.IsInvalid)
            {
                // The struct overload does no handle check of its own, so the check above guards
                // it.
                if (TryGetControllerDriverKeyName(hostController, out driverkeyName))
                {
                    // An empty name counts as failure, like a null one, and leaves result null.
                    if (!String.IsNullOrEmpty(driverkeyName.DriverKeyName))
                    {
                        result = driverkeyName.DriverKeyName;
                    }
                }
            }

            return result != null;
        }

        /// <summary>Gets the host controller driver key name associated to the supplied <see cref="SafeHandle"/> to a host controller.</summary>
        /// <param name="hostController">The host controller.</param>
        /// <param name="result">When this method returns, the out parameter will contain the host controller driver key name.</param>
        /// <returns><c>true</c> if the host controller driver key name was retrieved, else <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "That is the desired behavior."), DebuggerHidden, DebuggerStepThrough]
        internal static bool TryGetControllerDriverKeyName(SafeHandle hostController, out USB_HCD_DRIVERKEY_NAME result)
        {
            // Fills the struct from the driver key name request with no input buffer and no handle
            // check.
            return Win32.TryDeviceIoControl(hostController, IOCTL.GET_HCD_DRIVERKEY_NAME, out result);
        }

        internal static bool TryGetControllerDriverKeyName2(SafeHandle device, out string result)
        {
            var retorno = false;
            result = null;

            if (device != null && !device.IsInvalid)
            {
                var requestGetControllerDriverKey = new USBUSER_UNICODE_NAME_REQUEST
                {
                    Header =
                        {
                            UsbUserRequest = USBUSER.GET_CONTROLLER_DRIVER_KEY,
                            RequestBufferLength = Marshal.SizeOf(typeof(USBUSER_UNICODE_NAME_REQUEST))
                        }
                };

                USBUSER_UNICODE_NAME_REQUEST responseGetControllerDriverKey;
                // Same request and status checks as TryGetBandwidthInfo, with the controller
                // driver key request; the name comes from the Unicode name in the response.
                if (Win32.TryDeviceIoControl(device, IOCTL.USB_USER_REQUEST, requestGetControllerDriverKey, out responseGetControllerDriverKey))
                {
                    if (responseGetControllerDriverKey.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                    {
                        result = responseGetControllerDriverKey.UnicodeName.String;
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        internal static bool TryGetControllerInfo0(SafeHandle hostController, out USB_CONTROLLER_INFO_0 result)
        {
            var retorno = false;
            result = default(USB_CONTROLLER_INFO_0);

            if (hostController != null && !hostController.IsInvalid)
            {
                // Same request and status checks as TryGetBandwidthInfo, with the controller info
                // 0 request code.
                var request0 = new USBUSER_CONTROLLER_INFO_0_REQUEST
                {
                    Header =
                        {
                            UsbUserRequest = USBUSER.GET_CONTROLLER_INFO_0,
                            RequestBufferLength = Marshal.SizeOf(typeof(USBUSER_CONTROLLER_INFO_0_REQUEST))
                        }
                };

                USBUSER_CONTROLLER_INFO_0_REQUEST response0;
                if (Win32.TryDeviceIoControl(hostController, IOCTL.USB_USER_REQUEST, request0, out response0))
                {
                    if (response0.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                    {
                        result = response0.Info0;
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        /// <summary>Gets the host controller name associated to the supplied <see cref="SafeHandle"/> to a host controller.</summary>
        /// <param name="device">The device.</param>
        /// <param name="result">When this method returns, the out parameter will contain the host controller name.</param>
        /// <returns><c>true</c> if the host controller name was retrieved, else <c>false</c>.</returns>
        internal static bool TryGetControllerName(SafeHandle device, out string result)
        {
            result = null;

            if (device != null && !device.IsInvalid)
            {
                USB_HCD_NAME deviceName;
                // An empty name is treated as failure and leaves result null.
                if (Win32.TryDeviceIoControl(device, IOCTL.GET_HCD_DRIVERKEY_NAME, out deviceName))
                {
                    if (!String.IsNullOrEmpty(deviceName.Name))
                    {
                        result = deviceName.Name;
                    }
                }
            }

            return result != null;
        }

        internal static bool TryGetDescriptor<T>(SafeHandle device, uint connectionIndex, byte descriptorIndex, out T result) where T : struct
        {
            var retorno = false;
            result = default(T);

            if (device != null && !device.IsInvalid)
            {
                // Throws NotSupportedException for a T with no mapped type code, before any
                // request is sent.
                var descriptorType = GetDescriptorType(typeof(T));
                // Only string descriptors carry a language id, taken from the current culture's
                // LCID cast to 16 bits; en-US gives 1033 (0x0409). Other types send 0.
                var languageId = (ushort)(descriptorType == USB_DESCRIPTOR_TYPE.STRING ? CultureInfo.CurrentCulture.LCID : 0);

                // Value packs the type code in the high byte and the index in the low byte: code 3
                // with index 2 gives 0x0302. The length is the marshalled size of the struct
                // mapped back from the code, which equals the size of T.
                var request = new USB_DESCRIPTOR_REQUEST
                {
                    ConnectionIndex = connectionIndex,
                    SetupPacket =
                        {
                            Value = (ushort)(((byte)descriptorType << 8) | descriptorIndex),
                            Index = languageId,
                            Length = (ushort)Marshal.SizeOf(GetDescriptorType(descriptorType))
                        }
                };

                // The output buffer holds the request header followed by the descriptor, so it is
                // sized as header plus setup length.
                var requestLength = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
                var totalLength = requestLength + request.SetupPacket.Length;

                using (var buffer = Win32.Alloc(totalLength))
                {
                    int bytesTransfered;
                    if (Win32.TryDeviceIoControl(device, IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, request, buffer, totalLength, out bytesTransfered))
                    {
                        // The descriptor begins right after the request header, which the driver
                        // returns at the start of the buffer.
                        var pointer = Win32.Add(buffer.DangerousGetHandle(), requestLength);

                        // True follows the control call succeeding; the transferred byte count is
                        // not part of that test.
                        result = (T)Marshal.PtrToStructure(pointer, typeof(T));
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        /// <summary>
        /// Gets the device descriptor from the supplied <paramref name="device"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="result">The device descriptor.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetDeviceDescriptor(SafeHandle device, uint connectionIndex, out USB_DEVICE_DESCRIPTOR result)
        {
            // Reads descriptor index 0 on the given port; TryGetDescriptor<T> checks the handle.
            return TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        public static bool TryGetDevices(ushort vendorId, ushort productId, out IUsbDevice[] result)
        {
            result = null;

            var list = new List<IUsbDevice>();
            // Enumerates every USB device interface and keeps objects of type IUsbDevice whose
            // vendor and product ids both match.
            foreach (var device in DeviceInfoSet.GetDevices(SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE).OfType<IUsbDevice>())
            {
                if (device.VendorId == vendorId && device.ProductId == productId)
                {
                    list.Add(device);
                }
            }

            // With no matches, result stays null and the method returns false rather than
            // returning an empty array.
            if (list.Count > 0)
            {
                result = list.ToArray();
            }

            return result != null;
        }

        private static bool TryGetDynamicSizedDescriptor<T>(SafeHandle device, uint connectionIndex, byte descriptorIndex, GetDynamicSizeDelegate<T> getDynamicSizeDelegate, out T result) where T : struct
        {
            var retorno = false;

            // Builds the same request as TryGetDescriptor<T>, including the NotSupportedException
            // for an unmapped T and the culture language id for strings.
            var descriptorType = GetDescriptorType(typeof(T));
            var languageId = (ushort)(descriptorType == USB_DESCRIPTOR_TYPE.STRING ? CultureInfo.CurrentCulture.LCID : 0);

            var request = new USB_DESCRIPTOR_REQUEST
            {
                ConnectionIndex = connectionIndex,
                SetupPacket =
                    {
                        Value = (ushort)(((byte)descriptorType << 8) | descriptorIndex),
                        Index = languageId,
                        Length = (ushort)Marshal.SizeOf(GetDescriptorType(descriptorType))
                    }
            };

            result = default(T);

            var requestLength = Marshal.SizeOf(typeof(USB_DESCRIPTOR_REQUEST));
            var totalLength = requestLength + request.SetupPacket.Length;

            // Get the request for the final size.
            using (var buffer = Win32.Alloc(totalLength))
            {
                int bytesTransfered;
                // The first read uses the fixed struct size only, to get the counts that say how
                // much more data there is.
                if (Win32.TryDeviceIoControl(device, IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, request, buffer, totalLength, out bytesTransfered))
                {
                    var pointer = Win32.Add(buffer.DangerousGetHandle(), requestLength);
                    result = (T)Marshal.PtrToStructure(pointer, typeof(T));
                }
            }

            // If the first read failed, the delegate sees the default value; for HID_DESCRIPTOR
            // that is a count of 0 and no extra length.
            request.SetupPacket.Length += getDynamicSizeDelegate(ref result);

            // Get the request with the surplus length.
            totalLength = requestLength + request.SetupPacket.Length;
            // The second read asks for the fixed size plus the extra bytes, with a buffer to
            // match.
            using (var buffer = Win32.Alloc(totalLength))
            {
                int bytesTransfered;
                if (Win32.TryDeviceIoControl(device, IOCTL.USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, request, buffer, totalLength, out bytesTransfered))
                {
                    var pointer = Win32.Add(buffer.DangerousGetHandle(), requestLength);
                    // Only the second read sets the return value; a failure here returns false
                    // with the value from the first read still in result.
                    result = (T)Marshal.PtrToStructure(pointer, typeof(T));

                    retorno = true;
                }
            }

            return retorno;
        }

        internal static bool TryGetEndpointDescriptor(SafeHandle device, uint connectionIndex, out USB_ENDPOINT_DESCRIPTOR result)
        {
            result = default(USB_ENDPOINT_DESCRIPTOR);
            // The handle check comes first, and the out value is set beforehand because the &&
            // chain can return before TryGetDescriptor assigns it.
            return device != null && !device.IsInvalid && TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        internal static bool TryGetHubCapabilitiesEx(SafeHandle hub, out USB_HUB_CAPABILITIES_EX result)
        {
            // Assigned up front because the && chain skips the control call on a null or invalid
            // handle, and an out parameter must be set on every path.
            result = default(USB_HUB_CAPABILITIES_EX);
            return hub != null && !hub.IsInvalid && Win32.TryDeviceIoControl(hub, IOCTL.USB_GET_HUB_CAPABILITIES_EX, out result);
        }

        /// <summary>Gets the descriptor from the supplied <paramref name="device"/>.</summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="result">The descriptor.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetHubDescriptor(SafeHandle device, uint connectionIndex, out USB_HUB_DESCRIPTOR result)
        {
            return TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        internal static bool TryGetHubDeviceConfigInfo(SafeHandle device, out HUB_DEVICE_CONFIG_INFO result)
        {
            result = default(HUB_DEVICE_CONFIG_INFO);

            // The input carries version 1 and its own size as its length; the output is read into
            // the same struct type.
            var request = new HUB_DEVICE_CONFIG_INFO
            {
                Version = 1,
                Length = Marshal.SizeOf(typeof(HUB_DEVICE_CONFIG_INFO))
            };

            // A null or invalid handle returns false with the default struct, without a control
            // call.
            return device != null && !device.IsInvalid && Win32.TryDeviceIoControl(device, IOCTL.INTERNAL_USB_GET_DEVICE_CONFIG_INFO, request, out result);
        }

        internal static bool TryGetHubName(SafeHandle device, out string result)
        {
            result = null;

            USB_HUB_NAME hubName;
            if (device != null && !device.IsInvalid)
            {
                // An empty hub name counts as failure and leaves result null.
                if (Win32.TryDeviceIoControl(device, IOCTL.INTERNAL_USB_GET_HUB_NAME, out hubName))
                {
                    if (!String.IsNullOrEmpty(hubName.HubName))
                    {
                        result = hubName.HubName;
                    }
                }
            }

            return result != null;
        }

        internal static bool TryGetInterfaceDescriptor(SafeHandle device, uint connectionIndex, out USB_INTERFACE_DESCRIPTOR result)
        {
            return TryGetDescriptor(device, connectionIndex, 0, out result);
        }

        /// <summary>
        /// Gets the manufacturer from the supplied <paramref name="deviceDescriptor"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="deviceDescriptor">The device descriptor.</param>
        /// <param name="result">The manufacturer.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetManufacturer(SafeHandle device, uint connectionIndex, USB_DEVICE_DESCRIPTOR deviceDescriptor, out string result)
        {
            result = null;
            // A zero manufacturer index in the descriptor makes TryGetStringDescriptor return
            // false with a null result.
            return device != null && !device.IsInvalid && TryGetStringDescriptor(device, connectionIndex, deviceDescriptor.ManufacturerIndex, out result);
        }

        internal static bool TryGetNodeConnectionAttributes(SafeHandle hub, uint connectionNumber, out USB_NODE_CONNECTION_ATTRIBUTES result)
        {
            result = default(USB_NODE_CONNECTION_ATTRIBUTES);

            // The request carries only the 1-based port number; the driver fills the rest of the
            // returned struct.
            return hub != null && !hub.IsInvalid && Win32.TryDeviceIoControl(hub, IOCTL.USB_GET_NODE_CONNECTION_ATTRIBUTES, new USB_NODE_CONNECTION_ATTRIBUTES { ConnectionIndex = connectionNumber }, out result);
        }

        internal static bool TryGetNodeConnectionDriverKeyName(SafeHandle hub, uint connectionNumber, out string result)
        {
            result = null;

            USB_NODE_CONNECTION_DRIVERKEY_NAME driverkeyName;
            if (hub != null && !hub.IsInvalid)
            {
                // The request names the port by its 1-based number and the name comes back in the
                // same struct type.
                if (Win32.TryDeviceIoControl(hub, IOCTL.INTERNAL_USB_GET_BUS_INFO, new USB_NODE_CONNECTION_DRIVERKEY_NAME { ConnectionIndex = connectionNumber }, out driverkeyName))
                {
                    // Unlike the other name readers here, an empty name counts as success; only
                    // null is failure.
                    result = driverkeyName.DriverKeyName;
                }
            }

            return result != null;
        }

        internal static bool TryGetNodeConnectionInformation(IUsbHub hub, UsbDeviceInterfaceElement device, out USB_NODE_CONNECTION_INFORMATION_EX result)
        {
            var retorno = false;
            result = default(USB_NODE_CONNECTION_INFORMATION_EX);

            if (hub != null && device != null)
            {
                var driver = device.Driver;

                // An empty or null driver key name returns false without calling the hub;
                // otherwise hub.TryRead is given the private overload below with the key and the
                // hub's port count.
                retorno = !String.IsNullOrEmpty(driver) && hub.TryRead(TryGetNodeConnectionInformation, driver, hub.NumberOfPorts, out result);
            }

            return retorno;
        }

        private static bool TryGetNodeConnectionInformation(SafeHandle hHub, string driverKeyName, byte numberOfPorts, out USB_NODE_CONNECTION_INFORMATION_EX result)
        {
            var retorno = false;
            result = default(USB_NODE_CONNECTION_INFORMATION_EX);

            if (hHub != null && !hHub.IsInvalid && !String.IsNullOrEmpty(driverKeyName))
            {
                // Ports are 1-based, so index i asks about port i + 1; a port count of 0 skips the
                // loop and returns false.
                for (var i = 0U; i < numberOfPorts; ++i)
                {
                    string hubDriverKeyName;
                    // A port counts only if its information reads, it is connected, and its driver
                    // key name reads; the match stops at the first such port.
                    if (TryGetNodeConnectionInformation(hHub, i + 1, out result) && result.ConnectionStatus == USB_CONNECTION_STATUS.Connected && TryGetNodeConnectionDriverKeyName(hHub, i + 1, out hubDriverKeyName))
                    {
                        if (String.Equals(hubDriverKeyName, driverKeyName, StringComparison.OrdinalIgnoreCase))
                        {
                            retorno = true;
                            // On a match, result holds that port's connection information. With no
                            // match, result keeps the last port read, so it may be used only when
                            // true is returned.
                            break;
                        }
                    }
                }
            }

            return retorno;
        }

        internal static bool TryGetNodeConnectionInformation(SafeHandle hub, uint connectionIndex, out USB_NODE_CONNECTION_INFORMATION_EX result)
        {
            result = default(USB_NODE_CONNECTION_INFORMATION_EX);

            // The request names the port by its 1-based number; the driver returns the filled
            // struct.
            var request = new USB_NODE_CONNECTION_INFORMATION_EX { ConnectionIndex = connectionIndex };

            return hub != null && !hub.IsInvalid && Win32.TryDeviceIoControl(hub, IOCTL.USB_GET_NODE_CONNECTION_INFORMATION_EX, request, out result);
        }

        /// <summary>Gets the hub information associated to the supplied <see cref="SafeHandle"/> to a hub.</summary>
        /// <param name="hub">The hub.</param>
        /// <param name="result">When this method returns, the out parameter will contain the node information associated to the supplied USB hub.</param>
        /// <returns><c>true</c> if the hub information was retrieved, else <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "That is the desired behavior."), DebuggerHidden, DebuggerStepThrough]
        internal static bool TryGetNodeInformation(SafeHandle hub, out USB_NODE_INFORMATION result)
        {
            // No handle check here; the call's own result decides the return value.
            return Win32.TryDeviceIoControl(hub, IOCTL.USB_GET_NODE_INFORMATION, out result);
        }

        internal static bool TryGetPowerInfo(SafeHandle hostController, WDMUSB_POWER_STATE requestedPowerState, out USB_POWER_INFO result)
        {
            var retorno = false;
            result = default(USB_POWER_INFO);

            if (hostController != null && !hostController.IsInvalid)
            {
                // Same request and status checks as TryGetBandwidthInfo, with the power state
                // request; the requested system state goes in the power information part of the
                // request.
                var getPowerState = new USBUSER_POWER_INFO_REQUEST
                {
                    Header =
                        {
                            UsbUserRequest = USBUSER.GET_POWER_STATE_MAP,
                            RequestBufferLength = Marshal.SizeOf(typeof(USBUSER_POWER_INFO_REQUEST))
                        },
                    PowerInformation =
                        {
                            SystemState = requestedPowerState
                        }
                };

                USBUSER_POWER_INFO_REQUEST getPowerStateResponse;
                if (Win32.TryDeviceIoControl(hostController, IOCTL.USB_USER_REQUEST, getPowerState, out getPowerStateResponse))
                {
                    if (getPowerStateResponse.Header.UsbUserStatusCode == USB_USER_ERROR_CODE.Success)
                    {
                        result = getPowerStateResponse.PowerInformation;
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        /// <summary>
        /// Gets the product from the supplied <paramref name="deviceDescriptor"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="deviceDescriptor">The device descriptor.</param>
        /// <param name="result">The product.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetProduct(SafeHandle device, uint connectionIndex, USB_DEVICE_DESCRIPTOR deviceDescriptor, out string result)
        {
            // No handle check of its own; TryGetStringDescriptor checks the handle and returns
            // false for a zero product index.
            return TryGetStringDescriptor(device, connectionIndex, deviceDescriptor.ProductIndex, out result);
        }

        internal static bool TryGetRootHubName(SafeHandle hostController, out string result)
        {
            result = null;

            USB_ROOT_HUB_NAME rootHubName;
            if (hostController != null && !hostController.IsInvalid)
            {
                // An empty root hub name counts as failure and leaves result null.
                if (Win32.TryDeviceIoControl(hostController, IOCTL.USB_GET_NODE_INFORMATION, out rootHubName))
                {
                    if (!String.IsNullOrEmpty(rootHubName.RootHubName))
                    {
                        result = rootHubName.RootHubName;
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Gets the serial number from the supplied <paramref name="deviceDescriptor"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="deviceDescriptor">The device descriptor.</param>
        /// <param name="result">The serial number.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetSerialNumber(SafeHandle device, uint connectionIndex, USB_DEVICE_DESCRIPTOR deviceDescriptor, out string result)
        {
            // No handle check of its own; TryGetStringDescriptor checks the handle and returns
            // false for a zero serial number index.
            return TryGetStringDescriptor(device, connectionIndex, deviceDescriptor.SerialNumberIndex, out result);
        }

        /// <summary>
        /// Gets a string descriptor from the supplied <paramref name="device"/>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="connectionIndex">Index of the connection.</param>
        /// <param name="descriptorIndex">Index of the descriptor.</param>
        /// <param name="result">The string value.</param>
        /// <returns><c>true</c> on success; otherwise, the last error will be filled.</returns>
        internal static bool TryGetStringDescriptor(SafeHandle device, uint connectionIndex, byte descriptorIndex, out string result)
        {
            result = null;

            USB_STRING_DESCRIPTOR stringDescriptor;
            // Index 0 is never requested: in a device descriptor under the USB standard, a zero
            // string index means the device has no such string, so the result stays null and false
            // is returned.
            if (device != null && !device.IsInvalid && descriptorIndex > 0)
            {
                // The string descriptor is read in the current culture's language id, as set up in
                // TryGetDescriptor<T>.
                if (TryGetDescriptor(device, connectionIndex, descriptorIndex, out stringDescriptor))
                {
                    result = stringDescriptor.String;
                }
            }

            return result != null;
        }

        internal static bool TryGetTopologyAddress(SafeHandle device, out USB_TOPOLOGY_ADDRESS result)
        {
            result = default(USB_TOPOLOGY_ADDRESS);

            // A null or invalid handle returns false with the default address, without a control
            // call.
            return device != null && !device.IsInvalid && Win32.TryDeviceIoControl(device, IOCTL.INTERNAL_USB_GET_TOPOLOGY_ADDRESS, out result);
        }

        public static bool TryGetUsbSerialPorts(ushort vendorId, ushort productId, out IEnumerable<ISerialPortDevice> result)
        {
            // The device set is created for COM port interfaces and disposed when the block ends,
            // after the matches are gathered.
            using (var devices = DeviceInfoSet.Create(SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT))
            {
                var list = new List<SerialPortDevice>();

                foreach (var serialPort in devices.OfType<SerialPortDevice>())
                {
                    var parent = serialPort.ParentNode.DeviceId;

                    // Same filter as GetUsbSerialPortNames: only parents whose device id starts
                    // with "USB\" are parsed for ids.
                    if (parent.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                    {
                        ushort parsedVendorId, parsedProductId;

                        if (TryParseVendorIdAndProductId(parent, out parsedVendorId, out parsedProductId))
                        {
                            if (parsedVendorId == vendorId && parsedProductId == productId)
                            {
                                list.Add(serialPort);
                            }
                        }
                    }
                }

                // No match gives null and false rather than an empty sequence, unlike
                // GetUsbSerialPortNames.
                result = list.Count > 0 ? list : null;
            }

            return result != null;
        }

        public static bool TryParseVendorIdAndProductId(string value, out ushort vendorId, out ushort productId)
        {
            vendorId = 0;
            productId = 0;

            if (!String.IsNullOrEmpty(value))
            {
                // The pattern accepts VID before PID or PID before VID, each as four hex digits
                // with a non-word character before and after; "USB\VID_1234&PID_ABCD\x" matches,
                // while an id ending right after the PID digits does not.
                var match = Regex.Match(value, VENDOR_ID_AND_PRODUCT_ID_CAPTURE_PATTERN, RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    ushort parsedVendorId, parsedProductId;

                    // Both groups share names across the two alternatives, so each group holds the
                    // digits of whichever alternative matched; four hex digits always fit in a
                    // ushort, up to 0xFFFF (65535).
                    if (ushort.TryParse(match.Groups["VID"].Value, NumberStyles.HexNumber, null, out parsedVendorId) &&
                        ushort.TryParse(match.Groups["PID"].Value, NumberStyles.HexNumber, null, out parsedProductId))
                    {
                        vendorId = parsedVendorId;
                        productId = parsedProductId;
                    }
                }
            }

            // Success is judged by the values, so a match on VID_0000 and PID_0000 returns false
            // just like no match.
            return vendorId != 0 || productId != 0;
        }

        #endregion
    }
}
