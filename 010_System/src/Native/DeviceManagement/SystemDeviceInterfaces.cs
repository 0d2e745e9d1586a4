using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Native.DeviceManagement.Bluetooth;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Usb;
using System.Native.DeviceManagement.SerialAndParallelPort;
using System.Reflection;

namespace System.Native.DeviceManagement
{
    // Legend:
    // AQS		= Advanced Query Syntax
    // DIGCF	= Device Install Get Class Flags
    // DDK		= Driver Development Kit
    // WDF		= Windows Driver Foundation
    // WDM		= Windows Driver Model
    // PnP		= Plug and Play
    public static class SystemDeviceInterfaces
    {
        /// <summary>
        /// Walks the nested types depth-first, yielding each type before its own nested types.
        /// Type.GetNestedTypes() with no flags returns only public nested types, so a private
        /// nested class would never be searched.
        /// </summary>
        private static IEnumerable<Type> GetDescendantTypes(Type type)
        {
            foreach (var nested in type.GetNestedTypes())
            {
                yield return nested;
                // The recursion has no depth limit, but nesting in this file is at most four
                // levels deep.
                foreach (var descendant in GetDescendantTypes(nested))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Built once when the type is initialised, so TryGetDescription does not repeat the
        /// reflection walk on each call. The array holds only nested types, not
        /// SystemDeviceInterfaces itself, which is fine because every Guid property lives in a
        /// nested class.
        /// </summary>
        private static readonly Type[] _AllNestedTypes = (from descendant in GetDescendantTypes(typeof(SystemDeviceInterfaces)) select descendant).ToArray();
        
        /// <summary>
        /// <para>Battery and ACPI device class interfaces</para>
        /// </summary>
        public static class BatteryAndAcpi
        {
            [Description("Appliation Launch Button")]
            public static Guid GUID_DEVICE_APPLICATIONLAUNCH_BUTTON
            {
                get
                {
                    // Each read builds a new Guid from the string; the value is the same every
                    // time. TryGetDescription reads it through reflection, so it must stay a
                    // public static property of type Guid.
                    return new Guid("629758EE-986E-4D9E-8E47-DE27F8AB054D");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_APPLICATIONLAUNCH_BUTTON" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> ApplicationLaunchButtons
            {
                get
                {
                    // Queries the system on every access; store the result if it is used more than
                    // once.
                    return GetDevices(GUID_DEVICE_APPLICATIONLAUNCH_BUTTON);
                }
            }
            [Description("Battery")]
            public static Guid GUID_DEVICE_BATTERY
            {
                get
                {
                    return new Guid("72631E54-78A4-11D0-BCF7-00AA00B7B32A");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_BATTERY" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Batteries
            {
                get
                {
                    return GetDevices(GUID_DEVICE_BATTERY);
                }
            }
            [Description("Lid")]
            public static Guid GUID_DEVICE_LID
            {
                get
                {
                    return new Guid("4AFA3D52-74A7-11d0-be5e-00A0C9062857");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_LID" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Lids
            {
                get
                {
                    return GetDevices(GUID_DEVICE_LID);
                }
            }

            [Description("Memory")]
            public static Guid GUID_DEVICE_MEMORY
            {
                get
                {
                    return new Guid("3FD0F03D-92E0-45FB-B75C-5ED8FFB01021");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_MEMORY" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Memory
            {
                get
                {
                    return GetDevices(GUID_DEVICE_MEMORY);
                }
            }

            [Description("Message Indicator")]
            public static Guid GUID_DEVICE_MESSAGE_INDICATOR
            {
                get
                {
                    return new Guid("CD48A365-FA94-4CE2-A232-A1B764E5D8B4");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_MESSAGE_INDICATOR" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> MessageIndicators
            {
                get
                {
                    return GetDevices(GUID_DEVICE_MESSAGE_INDICATOR);
                }
            }

            [Description("Processor")]
            public static Guid GUID_DEVICE_PROCESSOR
            {
                get
                {
                    return new Guid("97FADB10-4E33-40AE-359C-8BEF029DBDD0");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_PROCESSOR" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Processors
            {
                get
                {
                    return GetDevices(GUID_DEVICE_PROCESSOR);
                }
            }

            [Description("System Button")]
            public static Guid GUID_DEVICE_SYS_BUTTON
            {
                get
                {
                    return new Guid("4AFA3D53-74A7-11d0-be5e-00A0C9062857");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_SYS_BUTTON" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> SystemButtons
            {
                get
                {
                    return GetDevices(GUID_DEVICE_SYS_BUTTON);
                }
            }

            [Description("Thermal Zone")]
            public static Guid GUID_DEVICE_THERMAL_ZONE
            {
                get
                {
                    return new Guid("4AFA3D51-74A7-11d0-be5e-00A0C9062857");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVICE_THERMAL_ZONE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> ThermalZones
            {
                get
                {
                    return GetDevices(GUID_DEVICE_THERMAL_ZONE);
                }
            }
        }

        /// <summary>
        /// <para>Bluetooth device class interfaces</para>
        /// </summary>
        public static class Bluetooth
        {
            [Description("Bluetooth Port")]
            public static Guid GUID_BTHPORT_DEVICE_INTERFACE
            {
                get
                {
                    return new Guid("0850302A-B344-4fda-9BE9-90576B8D46F0");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_BTHPORT_DEVICE_INTERFACE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> with T as <see cref="BluetoothDevice"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IBluetoothDevice> BluetoothDevices
            {
                get
                {
                    // BluetoothDevice is a concrete class, so only elements of exactly that class
                    // or derived ones are kept. The list is returned as
                    // IReadOnlyList<IBluetoothDevice> through covariance, which relies on
                    // BluetoothDevice implementing IBluetoothDevice.
                    return GetDevices<BluetoothDevice>(GUID_BTHPORT_DEVICE_INTERFACE);
                }
            }
        }
        
        /// <summary>
        /// <para>IEEE device class interfaces</para>
        /// </summary>
        public static class IeeeAndIec
        {
            [Description("IEC-61883 Client Drivers")]
            public static Guid GUID_61883_CLASS
            {
                get
                {
                    return new Guid("7EBEFBC0-3200-11d2-B4C2-00A0C9697D07");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_61883_CLASS" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Iec61883ClientDrivers
            {
                get
                {
                    return GetDevices(GUID_61883_CLASS);
                }
            }

            [Description("IEEE 1394 Devices")]
            public static Guid BUS1394_CLASS_GUID
            {
                get
                {
                    return new Guid("6BDD1FC1-810F-11d0-BEC7-08002BE2092F");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="BUS1394_CLASS_GUID" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Ieee1394Devices
            {
                get
                {
                    return GetDevices(BUS1394_CLASS_GUID);
                }
            }
        }

        /// <summary>
        /// <para>Display and imaging device class interfaces</para>
        /// </summary>
        public static class DisplayAndImaging
        {
            [Description("Brightness")]
            public static Guid GUID_DEVINTERFACE_BRIGHTNESS
            {
                get
                {
                    return new Guid("FDE5BBA4-B3F9-46FB-BDAA-0728CE3100B4");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_BRIGHTNESS" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Brightness
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_BRIGHTNESS);
                }
            }

            [Description("Display Adapter")]
            public static Guid GUID_DEVINTERFACE_DISPLAY_ADAPTER
            {
                get
                {
                    return new Guid("5B45201D-F2F2-4F3B-85BB-30FF1F953599");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_DISPLAY_ADAPTER" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> DisplayAdapters
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_DISPLAY_ADAPTER);
                }
            }

            [Description("Inter-Integrated Circuit")]
            public static Guid GUID_DEVINTERFACE_I2C
            {
                get
                {
                    return new Guid("2564AA4F-DDDB-4495-B497-6AD4A84163D7");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_I2C" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> InterIntegratedCircuits
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_I2C);
                }
            }

            [Description("Image")]
            public static Guid GUID_DEVINTERFACE_IMAGE
            {
                get
                {
                    return new Guid("6BDD1FC6-810F-11D0-BEC7-08002BE2092F");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_IMAGE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Images
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_IMAGE);
                }
            }

            [Description("Monitor")]
            public static Guid GUID_DEVINTERFACE_MONITOR
            {
                get
                {
                    return new Guid("E6F07B5F-EE97-4a90-B076-33F57BF4EAA7");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_MONITOR" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Monitors
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_MONITOR);
                }
            }

            [Description("Optical Power Meter")]
            public static Guid GUID_DEVINTERFACE_OPM
            {
                get
                {
                    return new Guid("BF4672DE-6B4E-4BE4-A325-68A91EA49C09");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_OPM" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> OpticalPowerMeters
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_OPM);
                }
            }

            [Description("Video Output Arrival")]
            public static Guid GUID_DEVINTERFACE_VIDEO_OUTPUT_ARRIVAL
            {
                get
                {
                    return new Guid("1AD9E4F0-F88D-4360-BAB9-4C2D55E564CD");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_VIDEO_OUTPUT_ARRIVAL" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> VideoOutputArrival
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_VIDEO_OUTPUT_ARRIVAL);
                }
            }

            [Description("Display Device Arrival")]
            public static Guid GUID_DISPLAY_DEVICE_ARRIVAL
            {
                get
                {
                    return new Guid("1CA05180-A699-450A-9A0C-DE4FBE3DDD89");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DISPLAY_DEVICE_ARRIVAL" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> DisplayDeviceArrival
            {
                get
                {
                    return GetDevices(GUID_DISPLAY_DEVICE_ARRIVAL);
                }
            }
        }

        /// <summary>
        /// <para>Human user input device class interfaces. For Hid class,</para>
        /// <see cref="Hid" />
        /// </summary>
        public static class Input
        {
            /// <summary>
            /// <para>Generic human device class interface including Mouse and Keyboard, and other Hid class devices.</para>
            /// <para>Please note that Mouse and Keyboard belong to Hid class.</para>
            /// </summary>
            [Description("Hid")]
            public static Guid GUID_DEVINTERFACE_HID
            {
                get
                {
                    return new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");
                }
            }

            /// <summary>
            /// <para>Keyboard device class interface. Please note that Keyboard belongs to Hid class.</para>
            /// </summary>
            [Description("Keyboard")]
            public static Guid GUID_DEVINTERFACE_KEYBOARD
            {
                get
                {
                    return new Guid("884b96c3-56ef-11d1-bc8c-00a0c91405dd");
                }
            }

            /// <summary>
            /// <para>Mouse device class interface. Please note that Mouse belongs to Hid class.</para>
            /// </summary>
            [Description("Mouse")]
            public static Guid GUID_DEVINTERFACE_MOUSE
            {
                get
                {
                    return new Guid("378DE44C-56EF-11D1-BC8C-00A0C91405DD");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_HID" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> for T as <see cref="IHidDevice"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IHidDevice> HidDevices
            {
                get
                {
                    // Only elements implementing IHidDevice are returned. The Hid page properties
                    // below all filter this list.
                    return GetDevices<IHidDevice>(GUID_DEVINTERFACE_HID);
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_KEYBOARD" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Keyboards
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_KEYBOARD);
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_MOUSE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Mice
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_MOUSE);
                }
            }

            /// <summary>
            /// <para>Hid class interfaces</para>
            /// </summary>
            public static class Hid
            {
                /// <summary>
                /// Filters all HID-interface devices by usage page. Each call enumerates every HID
                /// device afresh. The result is an array snapshot, empty when no device uses that
                /// page.
                /// </summary>
                internal static IEnumerable<IHidDevice> GetHidPage(HID_USAGE_PAGE page)
                {
                    // The enum value is cast to ushort to compare with Usage.PageId. unchecked
                    // keeps the cast from throwing if an enum value does not fit in 16 bits.
                    unchecked
                    {
                        // ToArray forces the query at once, so the list reflects the devices
                        // present at call time rather than at later enumeration.
                        return (from hidDevice in HidDevices where hidDevice.Usage.PageId == (ushort)page select hidDevice).ToArray();
                    }
                }

                /// <summary>
                /// <para>Alphanumeric Display. (HID) (Generic Hid Page: 0x14)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> AlphanumericDisplays
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.ALPHANUMERIC_DISPLAY);
                    }
                }

                /// <summary>
                /// <para>Arcade Devices (HID) (Generic Hid Page: 0x91)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> ArcadeDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.ARCADE);
                    }
                }

                /// <summary>
                /// <para>Barcode Scanners (HID) (Generic Hid Page: 0x8C)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> BarcodeScanners
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.BARCODE_SCANNER);
                    }
                }

                /// <summary>
                /// <para>Battery Devices (HID)  (Generic Hid Page: 0x85)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> BatteryDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.BATTERY);
                    }
                }

                /// <summary>
                /// <para>Button Devices (HID) (Generic Hid Page: 0x09)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> ButtonDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.BUTTON);
                    }
                }

                /// <summary>
                /// <para>Cameras (HID)  (Generic Hid Page: 0x90)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> Cameras
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.CAMERA);
                    }
                }

                /// <summary>
                /// <para>Consumer Devices (HID) (Generic Hid Page: 0x0C)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> ConsumerDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.CONSUMER);
                    }
                }

                /// <summary>
                /// <para>Digitizers (HID) (Generic Hid Page: 0x0D)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> Digitizers
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.DIGITIZER);
                    }
                }

                /// <summary>
                /// <para>Game Controls (HID)  (Generic Hid Page: 0x05)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> GameControls
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.GAME_CONTROL);
                    }
                }

                /// <summary>
                /// <para>Generic Desktop Devices (HID) (Generic Hid Page: 0x01)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> GenericDesktopDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.GENERIC_DESKTOP);
                    }
                }

                /// <summary>
                /// <para>Generic Devices (HID) (Generic Hid Page: 0x06)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> GenericDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.GENERIC_DEVICE);
                    }
                }

                /// <summary>
                /// <para>Keyboard (HID)  (Generic Hid Page: 0x07)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> Keyboards
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.KEYBOARD);
                    }
                }

                /// <summary>
                /// <para>LED Devices (HID) (Generic Hid Page: 0x08)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> LedDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.LED);
                    }
                }

                /// <summary>
                /// <para>Magnetic Stripe Readers (HID) (Generic Hid Page: 0x8C)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> MagneticStripeReaders
                {
                    get
                    {
                        // Uses its own enum member; whether its page value matches BarcodeScanners
                        // depends on HID_USAGE_PAGE.
                        return GetHidPage(HID_USAGE_PAGE.MAGNETIC_STRIPE_READERS);
                    }
                }

                /// <summary>
                /// <para>Medical Instruments (HID) (Generic Hid Page: 0x40)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> MedicalInstruments
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.MEDICAL);
                    }
                }

                /// <summary>
                /// <para>Ordinal Devices (HID) (Generic Hid Page: 0x0A)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> OrdinalDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.ORDINAL);
                    }
                }

                /// <summary>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> PhysicalInterfaceDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.PHYSICAL_INTERFACE_DEVICE);
                    }
                }

                /// <summary>
                /// <para>Power Devices(HID) (Generic Hid Page: 0x84)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> PowerDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.POWER);
                    }
                }

                /// <summary>
                /// <para>Simulation Devices (HID) (Generic Hid Page: 0x02)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> SimulationDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.SIMULATION);
                    }
                }

                /// <summary>
                /// <para>Sport Devices (HID) (Generic Hid Page: 0x8E)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> SportDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.SPORT);
                    }
                }

                /// <summary>
                /// <para>Telephony Devices (HID) (Generic Hid Page: 0x0B)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> TelephonyDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.TELEPHONY);
                    }
                }

                /// <summary>
                /// <para>Unicode Devices (HID) (Generic Hid Page: 0x10)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> UnicodeDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.UNICODE);
                    }
                }

                /// <summary>
                /// <para>Usb Enum Monitors (HID) (Generic Hid Page: 0x81)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> UsbEnumMontiors
                {
                    get
                    {
                        // The property name is spelled UsbEnumMontiors; renaming it would break
                        // callers.
                        return GetHidPage(HID_USAGE_PAGE.MONITOR_USB_ENUM);
                    }
                }

                /// <summary>
                /// <para>Usb Monitors (HID) (Generic Hid Page: 0x80)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> UsbMonitors
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.MONITOR_USB);
                    }
                }

                /// <summary>
                /// <para>VESA Monitors (HID) (Generic Hid Page: 0x82)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> VesaMonitors
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.MONITOR_VESA);
                    }
                }

                /// <summary>
                /// <para>Virtual Reality Devices (HID) (Generic Hid Page: 0x92)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> VirtualRealityDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.VR);
                    }
                }

                /// <summary>
                /// <para>Weighing Devices (HID) (Generic Hid Page: 0x8A)</para>
                /// <see cref="SystemDeviceInterfaces.Input.HidDevices" />
                /// </summary>
                public static IEnumerable<IHidDevice> WeighingDevices
                {
                    get
                    {
                        return GetHidPage(HID_USAGE_PAGE.WEIGHING_DEVICE);
                    }
                }
            }
        }

        /// <summary>
        /// <para>Kernel Steaming class interfaces (WDM)</para>
        /// </summary>
        public static class KernelStreamingMediaDevices
        {
            [Description("Advanced Video Coding")]
            public static Guid GUID_AVC_CLASS
            {
                get
                {
                    return new Guid("095780C3-48A1-4570-BD95-46707F78C2DC");
                }
            }

            /// <summary>
            /// <para>Gets device info elements representing devices that match '</para>
            /// <see cref="GUID_AVC_CLASS" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> AdvancedVideoCodingDevices
            {
                get
                {
                    return GetDevices(GUID_AVC_CLASS);
                }
            }

            [Description("Virtual Advanced Video Coding")]
            public static Guid GUID_VIRTUAL_AVC_CLASS
            {
                get
                {
                    return new Guid("616EF4D0-23CE-446D-A568-C31EB01913D0");
                }
            }

            /// <summary>
            /// <para>Gets device info elements representing devices that match '</para>
            /// <see cref="GUID_VIRTUAL_AVC_CLASS" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> VirtualAdvancedVideoCodingDevices
            {
                get
                {
                    return GetDevices(GUID_VIRTUAL_AVC_CLASS);
                }
            }

            /// <summary>
            /// <para>Kernel Streaming class interfaces</para>
            /// </summary>
            public static class KernelStreaming
            {
                [Description("Acoustic Echo Cancel")]
                public static Guid KSCATEGORY_ACOUSTIC_ECHO_CANCEL
                {
                    get
                    {
                        return new Guid("BF963D80-C559-11D0-8A2B-00A0C9255AC1");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_ACOUSTIC_ECHO_CANCEL" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> AcousticEchoCancelDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_ACOUSTIC_ECHO_CANCEL);
                    }
                }

                [Description("Audio Device")]
                public static Guid KSCATEGORY_AUDIO_DEVICE
                {
                    get
                    {
                        return new Guid("FBF6F530-07B9-11D2-A71E-0000F8004788");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_AUDIO_DEVICE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> AudioDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_AUDIO_DEVICE);
                    }
                }

                [Description("Audio")]
                public static Guid KSCATEGORY_AUDIO
                {
                    get
                    {
                        return new Guid("6994AD04-93EF-11D0-A3CC-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_AUDIO" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Audios
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_AUDIO);
                    }
                }

                [Description("Audio Graphics")]
                public static Guid KSCATEGORY_AUDIO_GFX
                {
                    // This class has no device-list property; it is reachable only through
                    // TryGetDescription or GetDevices directly.
                    get
                    {
                        return new Guid("9BAF9572-340C-11D3-ABDC-00A0C90AB16F");
                    }
                }

                [Description("Audio Splitter")]
                public static Guid KSCATEGORY_AUDIO_SPLITTER
                {
                    get
                    {
                        return new Guid("9EA331FA-B91B-45F8-9285-BD2BC77AFCDE");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_AUDIO_SPLITTER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> AudioSplitters
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_AUDIO_SPLITTER);
                    }
                }

                [Description("Bridge")]
                public static Guid KSCATEGORY_BRIDGE
                {
                    get
                    {
                        return new Guid("085AFF00-62CE-11CF-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_BRIDGE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Bridges
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_BRIDGE);
                    }
                }

                [Description("Capture")]
                public static Guid KSCATEGORY_CAPTURE
                {
                    get
                    {
                        return new Guid("65E8773D-8F56-11D0-A3B9-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_CAPTURE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> CaptureDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_CAPTURE);
                    }
                }

                [Description("Clock")]
                public static Guid KSCATEGORY_CLOCK
                {
                    get
                    {
                        return new Guid("53172480-4791-11D0-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_CLOCK" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Clocks
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_CLOCK);
                    }
                }

                [Description("Communications Transform")]
                public static Guid KSCATEGORY_COMMUNICATIONSTRANSFORM
                {
                    get
                    {
                        return new Guid("CF1DDA2C-9743-11D0-A3EE-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_COMMUNICATIONSTRANSFORM" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> CommunicationsTransformDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_COMMUNICATIONSTRANSFORM);
                    }
                }

                [Description("Crossbar")]
                public static Guid KSCATEGORY_CROSSBAR
                {
                    get
                    {
                        return new Guid("A799A801-A46D-11D0-A18C-00A02401DCD4");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_CROSSBAR" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Crossbars
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_CROSSBAR);
                    }
                }

                [Description("Data Compressor")]
                public static Guid KSCATEGORY_DATACOMPRESSOR
                {
                    get
                    {
                        return new Guid("1E84C900-7E70-11D0-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_DATACOMPRESSOR" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> DataCompressors
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_DATACOMPRESSOR);
                    }
                }

                [Description("Data Decompressor")]
                public static Guid KSCATEGORY_DATADECOMPRESSOR
                {
                    // This class has no device-list property; it is reachable only through
                    // TryGetDescription or GetDevices directly.
                    get
                    {
                        return new Guid("2721AE20-7E70-11D0-A5D6-28DB04C10000");
                    }
                }

                [Description("Data Transform")]
                public static Guid KSCATEGORY_DATATRANSFORM
                {
                    get
                    {
                        return new Guid("2EB07EA0-7E70-11D0-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_DATATRANSFORM" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> DataTransformers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_DATATRANSFORM);
                    }
                }

                [Description("DRM Descramble")]
                public static Guid KSCATEGORY_DRM_DESCRAMBLE
                {
                    get
                    {
                        return new Guid("FFBB6E3F-CCFE-4D84-90D9-421418B03A8E");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_DRM_DESCRAMBLE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> DrmDescramblers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_DRM_DESCRAMBLE);
                    }
                }

                [Description("Encoder")]
                public static Guid KSCATEGORY_ENCODER
                {
                    get
                    {
                        return new Guid("19689BF6-C384-48fd-AD51-90E58C79F70B");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_ENCODER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Encoders
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_ENCODER);
                    }
                }

                [Description("Escalante Platform Driver")]
                public static Guid KSCATEGORY_ESCALANTE_PLATFORM_DRIVER
                {
                    get
                    {
                        return new Guid("74F3AEA8-9768-11D1-8E07-00A0C95EC22E");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_ESCALANTE_PLATFORM_DRIVER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> EscalantePlatformDrivers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_ESCALANTE_PLATFORM_DRIVER);
                    }
                }

                [Description("File System")]
                public static Guid KSCATEGORY_FILESYSTEM
                {
                    get
                    {
                        return new Guid("760FED5E-9357-11D0-A3CC-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_FILESYSTEM" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> FileSystems
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_FILESYSTEM);
                    }
                }

                [Description("Interface Transform")]
                public static Guid KSCATEGORY_INTERFACETRANSFORM
                {
                    get
                    {
                        return new Guid("CF1DDA2D-9743-11D0-A3EE-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_INTERFACETRANSFORM" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> InterfaceTransformers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_INTERFACETRANSFORM);
                    }
                }

                [Description("Medium Transform")]
                public static Guid KSCATEGORY_MEDIUMTRANSFORM
                {
                    get
                    {
                        return new Guid("CF1DDA2E-9743-11D0-A3EE-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_MEDIUMTRANSFORM" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> MediumTransformers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_MEDIUMTRANSFORM);
                    }
                }

                [Description("Microphone Array Processor")]
                public static Guid KSCATEGORY_MICROPHONE_ARRAY_PROCESSOR
                {
                    get
                    {
                        return new Guid("830A44F2-A32D-476B-BE97-42845673B35A");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_MICROPHONE_ARRAY_PROCESSOR" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> MicrophoneArrayProcessors
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_MICROPHONE_ARRAY_PROCESSOR);
                    }
                }

                [Description("Mixer")]
                public static Guid KSCATEGORY_MIXER
                {
                    get
                    {
                        return new Guid("AD809C00-7B88-11D0-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_MIXER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Mixers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_MIXER);
                    }
                }

                [Description("Multiplexer")]
                public static Guid KSCATEGORY_MULTIPLEXER
                {
                    get
                    {
                        return new Guid("7A5DE1D3-01A1-452c-B481-4FA2B96271E8");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_MULTIPLEXER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Multiplexers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_MULTIPLEXER);
                    }
                }

                [Description("Network")]
                public static Guid KSCATEGORY_NETWORK
                {
                    get
                    {
                        return new Guid("67C9CC3C-69C4-11D2-8759-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_NETWORK" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Networks
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_NETWORK);
                    }
                }

                [Description("Preferred Wave Input Device")]
                public static Guid KSCATEGORY_PREFERRED_WAVEIN_DEVICE
                {
                    get
                    {
                        return new Guid("D6C50671-72C1-11D2-9755-0000F8004788");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_PREFERRED_WAVEIN_DEVICE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> PreferredWaveInputDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_PREFERRED_WAVEIN_DEVICE);
                    }
                }

                [Description("Preferred Wave Output Device")]
                public static Guid KSCATEGORY_PREFERRED_WAVEOUT_DEVICE
                {
                    get
                    {
                        return new Guid("D6C5066E-72C1-11D2-9755-0000F8004788");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_PREFERRED_WAVEOUT_DEVICE" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> PreferredWaveOutputDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_PREFERRED_WAVEOUT_DEVICE);
                    }
                }

                [Description("Proxy")]
                public static Guid KSCATEGORY_PROXY
                {
                    get
                    {
                        return new Guid("97EBAACA-95BD-11D0-A3EA-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices match '</para>
                /// <see cref="KSCATEGORY_PROXY" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Proxies
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_PROXY);
                    }
                }

                [Description("Quality")]
                public static Guid KSCATEGORY_QUALITY
                {
                    get
                    {
                        return new Guid("97EBAACB-95BD-11D0-A3EA-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_QUALITY" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> QualityDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_QUALITY);
                    }
                }

                [Description("Realtime")]
                public static Guid KSCATEGORY_REALTIME
                {
                    get
                    {
                        return new Guid("EB115FFC-10C8-4964-831D-6DCB02E6F23F");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_REALTIME" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> RealtimeDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_REALTIME);
                    }
                }

                [Description("Render")]
                public static Guid KSCATEGORY_RENDER
                {
                    get
                    {
                        return new Guid("65E8773E-8F56-11D0-A3B9-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_RENDER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Renders
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_RENDER);
                    }
                }

                [Description("Splitter")]
                public static Guid KSCATEGORY_SPLITTER
                {
                    get
                    {
                        return new Guid("0A4252A0-7E70-11D0-A5D6-28DB04C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_SPLITTER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Splitters
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_SPLITTER);
                    }
                }

                [Description("Synthesizer")]
                public static Guid KSCATEGORY_SYNTHESIZER
                {
                    get
                    {
                        return new Guid("DFF220F3-F70F-11D0-B917-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_SYNTHESIZER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> Synthesizers
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_SYNTHESIZER);
                    }
                }

                [Description("System Audio")]
                public static Guid KSCATEGORY_SYSAUDIO
                {
                    get
                    {
                        return new Guid("A7C7A5B1-5AF3-11D1-9CED-00A024BF0407");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_SYSAUDIO" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> SystemAudioDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_SYSAUDIO);
                    }
                }

                [Description("Text")]
                public static Guid KSCATEGORY_TEXT
                {
                    get
                    {
                        return new Guid("6994AD06-93EF-11D0-A3CC-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_TEXT" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> TextDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_TEXT);
                    }
                }

                [Description("Topology")]
                public static Guid KSCATEGORY_TOPOLOGY
                {
                    get
                    {
                        return new Guid("DDA54A40-1E4C-11D1-A050-405705C10000");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_TOPOLOGY" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> TopologyDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_TOPOLOGY);
                    }
                }

                [Description("TV Audio")]
                public static Guid KSCATEGORY_TVAUDIO
                {
                    get
                    {
                        return new Guid("A799A802-A46D-11D0-A18C-00A02401DCD4");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_TVAUDIO" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> TvAudioDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_TVAUDIO);
                    }
                }

                [Description("TV Tuner")]
                public static Guid KSCATEGORY_TVTUNER
                {
                    get
                    {
                        return new Guid("A799A800-A46D-11D0-A18C-00A02401DCD4");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_TVTUNER" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> TvAudioTuner
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_TVTUNER);
                    }
                }

                [Description("VBI CODEC")]
                public static Guid KSCATEGORY_VBICODEC
                {
                    get
                    {
                        return new Guid("07DAD660-22F1-11D1-A9F4-00C04FBBDE8F");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_VBICODEC" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> VbiCodecDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_VBICODEC);
                    }
                }

                [Description("Video")]
                public static Guid KSCATEGORY_VIDEO
                {
                    get
                    {
                        return new Guid("6994AD05-93EF-11D0-A3CC-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_VIDEO" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> VideoDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_VIDEO);
                    }
                }

                [Description("Virtual")]
                public static Guid KSCATEGORY_VIRTUAL
                {
                    get
                    {
                        return new Guid("3503EAC4-1F26-11D1-8AB0-00A0C9223196");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_VIRTUAL" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> VirtualDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_VIRTUAL);
                    }
                }

                [Description("VPMUX")]
                public static Guid KSCATEGORY_VPMUX
                {
                    get
                    {
                        return new Guid("A799A803-A46D-11D0-A18C-00A02401DCD4");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_VPMUX" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> VpmuxDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_VPMUX);
                    }
                }

                [Description("WMD Audio")]
                public static Guid KSCATEGORY_WDMAUD
                {
                    get
                    {
                        return new Guid("3E227E76-690D-11D2-8161-0000F8775BF1");
                    }
                }

                /// <summary>
                /// <para>Gets device info elements representing devices that match '</para>
                /// <see cref="KSCATEGORY_WDMAUD" />
                /// <para>'.</para>
                /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                /// </summary>
                /// <returns></returns>
                public static IReadOnlyList<IDeviceInfoElement> WmdAudioDevices
                {
                    get
                    {
                        return GetDevices(KSCATEGORY_WDMAUD);
                    }
                }
                
                /// <summary>
                /// <para>Broadcast Driver Architecture (BDA) class interfaces</para>
                /// </summary>
                public static class BroadcastDriverArchitecture
                {
                    [Description("BDA IP Sink")]
                    public static Guid KSCATEGORY_BDA_IP_SINK
                    {
                        get
                        {
                            return new Guid("71985F4A-1CA1-11d3-9CC8-00C04F7971E0");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_IP_SINK" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> IpSinkDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_IP_SINK);
                        }
                    }

                    [Description("BDA Network EPG")]
                    public static Guid KSCATEGORY_BDA_NETWORK_EPG
                    {
                        get
                        {
                            return new Guid("71985F49-1CA1-11d3-9CC8-00C04F7971E0");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_NETWORK_EPG" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> NetworkEpgDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_NETWORK_EPG);
                        }
                    }

                    [Description("BDA Network Provider")]
                    public static Guid KSCATEGORY_BDA_NETWORK_PROVIDER
                    {
                        get
                        {
                            return new Guid("71985F4B-1CA1-11d3-9CC8-00C04F7971E0");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_NETWORK_PROVIDER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> NetworkProviderDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_NETWORK_PROVIDER);
                        }
                    }

                    [Description("BDA Network Tuner")]
                    public static Guid KSCATEGORY_BDA_NETWORK_TUNER
                    {
                        get
                        {
                            return new Guid("71985F48-1CA1-11d3-9CC8-00C04F7971E0");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_NETWORK_TUNER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> NetworkTunerDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_NETWORK_TUNER);
                        }
                    }

                    [Description("BDA Receiver Component")]
                    public static Guid KSCATEGORY_BDA_RECEIVER_COMPONENT
                    {
                        get
                        {
                            return new Guid("FD0A5AF4-B41D-11d2-9C95-00C04F7971E0");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_RECEIVER_COMPONENT" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> ReceiverComponentDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_RECEIVER_COMPONENT);
                        }
                    }

                    [Description("BDA Transport Information")]
                    public static Guid KSCATEGORY_BDA_TRANSPORT_INFORMATION
                    {
                        get
                        {
                            return new Guid("A2E3074F-6C3D-11d3-B653-00C04F79498E");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSCATEGORY_BDA_TRANSPORT_INFORMATION" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> TransportInformationDevices
                    {
                        get
                        {
                            return GetDevices(KSCATEGORY_BDA_TRANSPORT_INFORMATION);
                        }
                    }
                }

                /// <summary>
                /// <para>Microsoft System.Native class interfaces</para>
                /// </summary>
                public static class Microsoft
                {
                    [Description("MFT Audio Decoder")]
                    public static Guid KSMFT_CATEGORY_AUDIO_DECODER
                    {
                        get
                        {
                            return new Guid("9ea73fb4-ef7a-4559-8d5d-719d8f0426c7");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_AUDIO_DECODER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> AudioDecoderDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_AUDIO_DECODER);
                        }
                    }

                    [Description("MFT Audio Effect")]
                    public static Guid KSMFT_CATEGORY_AUDIO_EFFECT
                    {
                        get
                        {
                            return new Guid("11064c48-3648-4ed0-932e-05ce8ac811b7");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_AUDIO_EFFECT" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> AudioEffectDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_AUDIO_EFFECT);
                        }
                    }

                    [Description("MFT Audio Encoder")]
                    public static Guid KSMFT_CATEGORY_AUDIO_ENCODER
                    {
                        get
                        {
                            return new Guid("91c64bd0-f91e-4d8c-9276-db248279d975");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_AUDIO_ENCODER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> AudioEncoderDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_AUDIO_ENCODER);
                        }
                    }

                    [Description("MFT Demultiplexer")]
                    public static Guid KSMFT_CATEGORY_DEMULTIPLEXER
                    {
                        get
                        {
                            return new Guid("a8700a7a-939b-44c5-99d7-76226b23b3f1");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_DEMULTIPLEXER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> DemultiplexerDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_DEMULTIPLEXER);
                        }
                    }

                    [Description("MFT Multiplexer")]
                    public static Guid KSMFT_CATEGORY_MULTIPLEXER
                    {
                        get
                        {
                            return new Guid("059c561e-05ae-4b61-b69d-55b61ee54a7b");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_MULTIPLEXER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> MultiplexerDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_MULTIPLEXER);
                        }
                    }

                    [Description("MFT Other")]
                    public static Guid KSMFT_CATEGORY_OTHER
                    {
                        get
                        {
                            return new Guid("90175d57-b7ea-4901-aeb3-933a8747756f");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_OTHER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> OtherDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_OTHER);
                        }
                    }

                    [Description("MFT Video Decoder")]
                    public static Guid KSMFT_CATEGORY_VIDEO_DECODER
                    {
                        get
                        {
                            return new Guid("d6c02d4b-6833-45b4-971a-05a4b04bab91");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_VIDEO_DECODER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> VideoDecoderDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_VIDEO_DECODER);
                        }
                    }

                    [Description("MFT Video Effect")]
                    public static Guid KSMFT_CATEGORY_VIDEO_EFFECT
                    {
                        get
                        {
                            return new Guid("12e17c21-532c-4a6e-8a1c-40825a736397");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_VIDEO_EFFECT" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> VideoEffectDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_VIDEO_EFFECT);
                        }
                    }

                    [Description("MFT Video Encoder")]
                    public static Guid KSMFT_CATEGORY_VIDEO_ENCODER
                    {
                        get
                        {
                            return new Guid("f79eac7d-e545-4387-bdee-d647d7bde42a");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_VIDEO_ENCODER" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> VideoEncoderDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_VIDEO_ENCODER);
                        }
                    }

                    [Description("MFT Video Processor")]
                    public static Guid KSMFT_CATEGORY_VIDEO_PROCESSOR
                    {
                        get
                        {
                            return new Guid("302ea3fc-aa5f-47f9-9f7a-c2188bb16302");
                        }
                    }

                    /// <summary>
                    /// <para>Gets device info elements representing devices that match '</para>
                    /// <see cref="KSMFT_CATEGORY_VIDEO_PROCESSOR" />
                    /// <para>'.</para>
                    /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
                    /// </summary>
                    /// <returns></returns>
                    public static IReadOnlyList<IDeviceInfoElement> VideoProcessorDevices
                    {
                        get
                        {
                            return GetDevices(KSMFT_CATEGORY_VIDEO_PROCESSOR);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>Miscellaneous device class interfaces</para>
        /// </summary>
        public static class Modem
        {
            [Description("Modem")]
            public static Guid GUID_DEVINTERFACE_MODEM
            {
                get
                {
                    return new Guid("2C7089AA-2E0E-11D1-B114-00C04FC2AAE4");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_MODEM" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> Modems
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_MODEM);
                }
            }
        }

        /// <summary>
        /// <para>Network device class interfaces</para>
        /// </summary>
        public static class Network
        {
            /// <summary>
            /// <para>Network class</para>
            /// <para>{CAC88484-7515-4C03-82E6-71A87ABAC361} </para>
            /// </summary>
            [Description("Net")]
            public static Guid GUID_DEVINTERFACE_NET
            {
                get
                {
                    return new Guid("CAC88484-7515-4C03-82E6-71A87ABAC361");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_NET" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> NetworkDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_NET);
                }
            }
        }

        /// <summary>
        /// <para>Serial and parallel port device class interfaces</para>
        /// </summary>
        public static class SerialAndParallelPort
        {
            [Description("Com Port")]
            public static Guid GUID_DEVINTERFACE_COMPORT
            {
                get
                {
                    return new Guid("86E0D1E0-8089-11D0-9CE4-08003E301F73");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_COMPORT" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> for T as <see cref="ISerialPortDevice"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<ISerialPortDevice> SerialPorts
            {
                get
                {
                    // Only elements implementing ISerialPortDevice are kept; any other element in
                    // the class is dropped.
                    return GetDevices<ISerialPortDevice>(GUID_DEVINTERFACE_COMPORT);
                }
            }

            [Description("Parallel")]
            public static Guid GUID_DEVINTERFACE_PARALLEL
            {
                get
                {
                    return new Guid("97F76EF0-F883-11D0-AF1F-0000F800845C");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_PARALLEL" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> ParallelDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_PARALLEL);
                }
            }

            [Description("Parallel Class")]
            public static Guid GUID_DEVINTERFACE_PARCLASS
            {
                get
                {
                    return new Guid("811FC6A5-F728-11D0-A537-0000F8753ED1");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_PARCLASS" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> ParallelClassDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_PARCLASS);
                }
            }

            [Description("Serial Bus Enumerator")]
            public static Guid GUID_DEVINTERFACE_SERENUM_BUS_ENUMERATOR
            {
                get
                {
                    return new Guid("4D36E978-E325-11CE-BFC1-08002BE10318");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_SERENUM_BUS_ENUMERATOR" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> SerialBusEnumeratorDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_SERENUM_BUS_ENUMERATOR);
                }
            }
        }

        /// <summary>
        /// <para>Storage device class interfaces</para>
        /// </summary>
        public static class Storage
        {
            [Description("CD Changer")]
            public static Guid GUID_DEVINTERFACE_CDCHANGER
            {
                get
                {
                    return new Guid("53F56312-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_CDCHANGER" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> CdChangerDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_CDCHANGER);
                }
            }

            [Description("CD ROM")]
            public static Guid GUID_DEVINTERFACE_CDROM
            {
                get
                {
                    return new Guid("53F56308-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_CDROM" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> CdRomDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_CDROM);
                }
            }

            [Description("Disk Drive")]
            public static Guid GUID_DEVINTERFACE_DISK
            {
                get
                {
                    return new Guid("53F56307-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_DISK" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> DiskDriveDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_DISK);
                }
            }

            [Description("Floppy Drive")]
            public static Guid GUID_DEVINTERFACE_FLOPPY
            {
                get
                {
                    return new Guid("53F56311-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_FLOPPY" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> FloppyDriveDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_FLOPPY);
                }
            }

            [Description("Medium Changer")]
            public static Guid GUID_DEVINTERFACE_MEDIUMCHANGER
            {
                get
                {
                    return new Guid("53F56310-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_MEDIUMCHANGER" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> MediumChangerDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_MEDIUMCHANGER);
                }
            }

            [Description("Mounted Device")]
            public static Guid MOUNTDEV_MOUNTED_DEVICE_GUID
            {
                get
                {
                    return new Guid("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="MOUNTDEV_MOUNTED_DEVICE_GUID" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> MountedDevices
            {
                get
                {
                    return GetDevices(MOUNTDEV_MOUNTED_DEVICE_GUID);
                }
            }

            [Description("Partition")]
            public static Guid GUID_DEVINTERFACE_PARTITION
            {
                get
                {
                    return new Guid("53F5630A-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_PARTITION" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> PartitionDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_PARTITION);
                }
            }

            [Description("Storage Port")]
            public static Guid GUID_DEVINTERFACE_STORAGEPORT
            {
                get
                {
                    return new Guid("2ACCFE60-C130-11D2-B082-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_STORAGEPORT" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> StoragePortDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_STORAGEPORT);
                }
            }

            [Description("Tape")]
            public static Guid GUID_DEVINTERFACE_TAPE
            {
                get
                {
                    return new Guid("53F5630B-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_TAPE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> TapeDriveDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_TAPE);
                }
            }

            [Description("Volume")]
            public static Guid GUID_DEVINTERFACE_VOLUME
            {
                // Same value as MOUNTDEV_MOUNTED_DEVICE_GUID and GUID_IO_VOLUME_DEVICE_INTERFACE,
                // so the three device lists return the same devices.
                get
                {
                    return new Guid("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_VOLUME" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> VolumeDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_VOLUME);
                }
            }

            [Description("Write Once Disk")]
            public static Guid GUID_DEVINTERFACE_WRITEONCEDISK
            {
                get
                {
                    return new Guid("53F5630C-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_WRITEONCEDISK" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> WriteOnceDiskDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_WRITEONCEDISK);
                }
            }

            [Description("IO Volume")]
            public static Guid GUID_IO_VOLUME_DEVICE_INTERFACE
            {
                // Same value as GUID_DEVINTERFACE_VOLUME; see TryGetDescription for how shared
                // values are described.
                get
                {
                    return new Guid("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_IO_VOLUME_DEVICE_INTERFACE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> IoVolumeDevices
            {
                get
                {
                    return GetDevices(GUID_IO_VOLUME_DEVICE_INTERFACE);
                }
            }
        }
        
        /// <summary>
        /// <para>USB device class interfaces</para>
        /// </summary>
        public static class Usb
        {
            [Description("USB Device")]
            public static Guid GUID_DEVINTERFACE_USB_DEVICE
            {
                get
                {
                    return new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_USB_DEVICE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> for T as <see cref="IUsbDevice"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IUsbDevice> Devices
            {
                get
                {
                    // Only elements implementing IUsbDevice are returned.
                    return GetDevices<IUsbDevice>(GUID_DEVINTERFACE_USB_DEVICE);
                }
            }

            [Description("USB Host Controller")]
            public static Guid GUID_DEVINTERFACE_USB_HOST_CONTROLLER
            {
                get
                {
                    return new Guid("3ABF6F2D-71C4-462A-8A92-1E6861E6AF27");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_USB_HOST_CONTROLLER" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> for T as <see cref="IUsbHostController"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IUsbHostController> HostControllers
            {
                get
                {
                    // Only elements implementing IUsbHostController are returned.
                    return GetDevices<IUsbHostController>(GUID_DEVINTERFACE_USB_HOST_CONTROLLER);
                }
            }

            [Description("USB Hub")]
            public static Guid GUID_DEVINTERFACE_USB_HUB
            {
                get
                {
                    return new Guid("F18A0E88-C30C-11D0-8815-00A0C906BED8");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_USB_HUB" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices{T}(Guid)"/> for T as <see cref="IUsbHub"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IUsbHub> Hubs
            {
                get
                {
                    // Only elements implementing IUsbHub are returned.
                    return GetDevices<IUsbHub>(GUID_DEVINTERFACE_USB_HUB);
                }
            }

            [Description("USB Print")]
            public static Guid GUID_DEVINTERFACE_USB_PRINT
            {
                // This identifier has no device-list property, but it still takes part in
                // TryGetDescription lookups.
                get
                {
                    return new Guid("28D78FAD-5A12-11D1-AE5B-0000F803A8C2");
                }
            }
        }

        /// <summary>
        /// <para>Windows portable devices (WPD) interfaces</para>
        /// </summary>
        public static class WindowsPortable
        {
            [Description("Windows Portable Devices")]
            public static Guid GUID_DEVINTERFACE_WPD
            {
                get
                {
                    return new Guid("6AC27878-A6FA-4155-BA85-F98F491D4F33");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_WPD" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> WindowsPortableDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_WPD);
                }
            }

            [Description("Private Windows Portable Devices")]
            public static Guid GUID_DEVINTERFACE_WPD_PRIVATE
            {
                get
                {
                    return new Guid("BA0C718F-4DED-49B7-BDD3-FABE28661211");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_WPD_PRIVATE" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> PrivateWindowsPortableDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_WPD_PRIVATE);
                }
            }
        }

        /// <summary>
        /// <para>Windows SlideShow API (SSAPI) interfaces</para>
        /// </summary>
        public static class WindowsSlideShow
        {
            [Description("Windows Slide Show Devices")]
            public static Guid GUID_DEVINTERFACE_SIDESHOW
            {
                get
                {
                    return new Guid("152E5811-FEB9-4B00-90F4-D32947AE1681");
                }
            }

            /// <summary>
            /// <para>Gets device info elements that represent devices that match '</para>
            /// <see cref="GUID_DEVINTERFACE_SIDESHOW" />
            /// <para>'.</para>
            /// <remarks>This method invokes <see cref="SystemDeviceInterfaces.GetDevices(Guid)"/>.</remarks>
            /// </summary>
            /// <returns></returns>
            public static IReadOnlyList<IDeviceInfoElement> WindowsSlideShowDevices
            {
                get
                {
                    return GetDevices(GUID_DEVINTERFACE_SIDESHOW);
                }
            }
        }

        /// <summary>
        /// Lists the present devices exposing the interface class and keeps only those elements
        /// that implement T. Elements of any other type are dropped without error, so a wrong T
        /// gives a short or empty list rather than an exception.
        /// </summary>
        public static IReadOnlyList<T> GetDevices<T>(Guid interfaceClassGuid) where T: IDeviceInfoElement
        {
            // DIGCF.Present limits the set to devices currently attached. DIGCF.DeviceInterface
            // makes the identifier be read as an interface class, not a setup class. Every call
            // queries the system again; nothing is cached.
            return DeviceInfoSet.GetDevices(interfaceClassGuid, DIGCF.Present | DIGCF.DeviceInterface).OfType<T>().AsReadOnlyList();
        }

        /// <summary>
        /// This is the untyped form: every element returned for the interface class is kept. An
        /// absent class gives whatever DeviceInfoSet returns for no matches, not null from this
        /// method.
        /// </summary>
        public static IReadOnlyList<IDeviceInfoElement> GetDevices(Guid interfaceClassGuid)
        {
            return DeviceInfoSet.GetDevices(interfaceClassGuid, DIGCF.Present | DIGCF.DeviceInterface).AsReadOnlyList();
        }

        /// <summary>
        /// Maps an interface class identifier back to the text of its Description attribute by
        /// reflecting over every public static Guid property in the nested classes. It returns
        /// false and leaves result null when no property holds the value. When several properties
        /// share a value, the first one found wins.
        /// </summary>
        internal static bool TryGetDescription(Guid interfaceClassGuid, out string result)
        {
            result = null;
            // The search goes over types in the order of _AllNestedTypes and stops at the first
            // match. Reordering or re-nesting classes can therefore change which description is
            // returned for an identifier that appears more than once.
            foreach (var type in _AllNestedTypes)
            {
                // .NET does not guarantee the order of GetProperties. In Storage,
                // MOUNTDEV_MOUNTED_DEVICE_GUID, GUID_DEVINTERFACE_VOLUME and
                // GUID_IO_VOLUME_DEVICE_INTERFACE all return the same value, so the description
                // returned for it ("Mounted Device", "Volume" or "IO Volume") depends on that
                // order.
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Static))
                {
                    // The property type is tested before GetValue, so the && short-circuits and
                    // the device-list properties are never invoked here. Invoking them would
                    // enumerate hardware on every lookup. Guid equality compares values, so the
                    // lowercase keyboard literal matches an uppercase query.
                    if (property.PropertyType == typeof(Guid) && (Guid)property.GetValue(null, new object[] { }) == interfaceClassGuid)
                    {
                        var attributes = property.GetCustomAttributes(typeof(DescriptionAttribute), false);
                        // A Guid property without a Description attribute falls back to its
                        // property name, so result is never null once a match is found. That keeps
                        // the result != null test below reliable.
                        result = attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : property.Name;
                        // This only leaves the property loop; the check below ends the outer type
                        // loop.
                        break;
                    }
                }

                if (result != null)
                {
                    break;
                }
            }

            // A match always sets a non-null string, so a non-null result means success.
            return result != null;
        }
    }
}
