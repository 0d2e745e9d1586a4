/*
 * Opens device handles, reads device instance ids, registry keys and registry-backed properties,
 * and creates device info sets and their elements. Set creation chooses between two
 * SetupDiGetClassDevs overloads, depending on whether a class GUID is given. Interface elements
 * are built by trying four bus-specific managers in a fixed order and falling back to a basic
 * element. The registry property readers use a two-call pattern: ask for the size, then read into
 * a buffer of exactly that size.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native.DeviceManagement
{
    using System.Native.DeviceManagement.Bluetooth;
    using System.Native.DeviceManagement.Hid;
    using System.Native.DeviceManagement.SerialAndParallelPort;
    using System.Native.DeviceManagement.Usb;
    using Headers;
    using Microsoft.Win32;

    public static partial class DeviceManager
    {
        /// <summary>
        /// Shared by both partial files. It is a byte count for the property read buffers and a
        /// character count for the StringBuilder buffers.
        /// </summary>
        internal const int BUFFER_SIZE = 2048;

        /// <summary>
        /// Always opens an existing device path and never creates one. The handle is returned as
        /// is, and the caller must check IsInvalid.
        /// </summary>
        internal static SafeHandle OpenDevice(string devicePath, FILE_DESIRED_ACCESS access, FILE_SHARE shareMode, FILE_FLAGS_AND_ATTRIBUTES flags)
        {
            return Win32.CreateFile(devicePath, access, shareMode, FILE_CREATE_DISPOSITION.OPEN_EXISTING, flags);
        }

        internal static bool TryOpenDevice(string devicePath, FILE_DESIRED_ACCESS access, FILE_SHARE shareMode, FILE_FLAGS_AND_ATTRIBUTES flags, out SafeHandle result)
        {
            // result is assigned even on failure, so the caller gets the invalid handle along with
            // the false return.
            result = Win32.CreateFile(devicePath, access, shareMode, FILE_CREATE_DISPOSITION.OPEN_EXISTING, flags);
            return !result.IsInvalid;
        }

        internal static bool TryGetDeviceInstanceId(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, out string result)
        {
            // The builder's capacity and the size passed to the native call are both BUFFER_SIZE
            // characters.
            StringBuilder builder = new StringBuilder((int)BUFFER_SIZE);
            int reqLength;
            result = Headers.SetupAPI.SetupDiGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, builder, BUFFER_SIZE, out reqLength) ? builder.ToString() : null;
            return result != null;
        }

        internal static string GetDeviceInstanceId(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData)
        {
            string result;
            if (!TryGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, out result))
                throw new Win32Exception();

            return result;
        }

        /// <summary>
        /// Builds a set of interface elements for one interface class GUID, without any DIGCF
        /// flags.
        /// </summary>
        internal static DeviceInfoSet<DeviceInterfaceElement> CreateDeviceInfoSet(Guid deviceInterfaceClassGuid)
        {
            return new DeviceInfoSet<DeviceInterfaceElement>(new DeviceInfoSetFilter(deviceInterfaceClassGuid));
        }

        internal static DeviceInfoSet<DeviceInfoElement> CreateDeviceInfoSet(Guid classGuid, DIGCF flags)
        {
            return new DeviceInfoSet<DeviceInfoElement>(new DeviceInfoSetFilter(classGuid, flags));
        }

        internal static bool TryCreateDeviceInformationSet(DeviceInfoSetFilter filter, out SafeHandle result)
        {
            Guid classGuid = filter.ClassGuid;
            // An empty class GUID selects the overload that passes no class pointer. Otherwise the
            // GUID goes by reference. The optional parent's raw handle is passed, or IntPtr.Zero
            // when no parent is given. The result is wrapped in a SafeDeviceInfoSetHandle whether
            // or not it is valid.
            result = new SafeDeviceInfoSetHandle((classGuid == Guid.Empty)
                ? SetupAPI.SetupDiGetClassDevs(IntPtr.Zero, filter.Enumerator, (filter.Parent != null) ? filter.Parent.DangerousGetHandle() : IntPtr.Zero, filter.Flags)
                : SetupAPI.SetupDiGetClassDevs(ref classGuid, filter.Enumerator, (filter.Parent != null) ? filter.Parent.DangerousGetHandle() : IntPtr.Zero, filter.Flags));

            return !result.IsInvalid;
        }

        internal static TDeviceInfo CreateDeviceInfoElement<TDeviceInfo>(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint index)
            where TDeviceInfo : DeviceInfoElement
        {
            // Each element gets its own SharedSafeHandle around the set handle instead of the
            // caller's handle object.
            deviceInfoSet = new SharedSafeHandle(deviceInfoSet);
            // The element is always a BasicDeviceInfoElement. The cast through object throws
            // InvalidCastException when TDeviceInfo is a type it does not derive from.
            return (TDeviceInfo)(object)new BasicDeviceInfoElement(deviceInfoSet, ref deviceInfoData, index);
        }

        internal static TDeviceInfo CreateDeviceInterfaceElement<TDeviceInfo>(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData, uint index)
            where TDeviceInfo : DeviceInfoElement
        {
            deviceInfoSet = new SharedSafeHandle(deviceInfoSet);

            DeviceInterfaceElement descriptor;
            // The managers are tried in order: serial/parallel port, USB, HID, then Bluetooth. The
            // || short-circuit stops at the first one that claims the interface, so moving a
            // manager earlier changes which element type wins.
            if (SerialAndParallelPortManager.TryGetDeviceInterfaceElement(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index, out descriptor)
                || UsbDeviceManager.TryGetDeviceInterfaceElement(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index, out descriptor)
                || HidDeviceManager.TryGetDeviceInterfaceElement(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index, out descriptor)
                || BluetoothDeviceManager.TryGetDeviceInterfaceElement(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index, out descriptor))
                return (TDeviceInfo)((object)descriptor);

            // Fallback when none of the four managers produced an element.
            return (TDeviceInfo)((object)(new BasicDeviceInterfaceElement(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index)));
        }

        internal static bool TryOpenDeviceRegistryKey(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, out RegistryKey result)
        {
            // Default overload that opens the global device key with read access.
            return TryOpenDeviceRegistryKey(deviceInfoSet, ref deviceInfoData, DICS_FLAG.GLOBAL, DIREG_DEV.Device, REGSAM.READ, out result);
        }

        internal static bool TryOpenDeviceRegistryKey(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DICS_FLAG scope, DIREG_DEV keyType, REGSAM security, out RegistryKey result)
        {
            var ptrReg = SetupAPI.SetupDiOpenDevRegKey(deviceInfoSet, ref deviceInfoData, scope, 0, keyType, security);
            // -1 is the invalid-handle value the native call returns on failure.
            if (ptrReg.ToInt32() != -1)
            {
                // The SafeRegistryHandle is created as owning, so disposing the RegistryKey closes
                // the native key.
                result = RegistryKey.FromHandle(new Microsoft.Win32.SafeHandles.SafeRegistryHandle(ptrReg, true));
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        internal static bool TryGetDeviceRegistryProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, DRP property, out RegistryValueKind valueType, out object result)
        {
            bool success = false;
            result = null;
            valueType = RegistryValueKind.Unknown;

            int propertyRegValueReqSize;
            // First call with no buffer only to learn the needed size. Its return value is
            // ignored.
            SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, (SPDRP)property, ref valueType, IntPtr.Zero, 0, out propertyRegValueReqSize);

            // A size of 0 means the property could not be read, and false is returned without an
            // exception.
            if (propertyRegValueReqSize > 0)
            {
                var propertyRegValBuff = new byte[propertyRegValueReqSize];
                // A failure after the size is known is treated as an error and thrown, carrying
                // the last Win32 error.
                if (!SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, (SPDRP)property, ref valueType, propertyRegValBuff, propertyRegValueReqSize, out propertyRegValueReqSize))
                    throw new Win32Exception();

                result = Win32.RegConvertValue(valueType, propertyRegValBuff);
                success = true;
            }

            return success;
        }

        internal static bool TryGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, string customPropertyName, out object result)
        {
            RegistryValueKind valueType;
            return TryGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, out valueType, out result);
        }

        internal static bool TryGetCustomDeviceProperty(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, string customPropertyName, out RegistryValueKind valueType, out object result)
        {
            bool success = false;
            result = null;
            valueType = RegistryValueKind.Unknown;

            int customPropRegValueReqSize;
            // Same two-call pattern as TryGetDeviceRegistryProperty, but the custom property is
            // looked up by name with no flags.
            SetupAPI.SetupDiGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, DICUSTOMDEVPROP.NONE, ref valueType, IntPtr.Zero, 0, out customPropRegValueReqSize);
            if (customPropRegValueReqSize > 0)
            {
                var customPropRegValBuff = new byte[customPropRegValueReqSize];
                if (!SetupAPI.SetupDiGetCustomDeviceProperty(deviceInfoSet, ref deviceInfoData, customPropertyName, DICUSTOMDEVPROP.NONE, ref valueType, customPropRegValBuff, customPropRegValueReqSize, out customPropRegValueReqSize))
                    throw new Win32Exception();

                result = Win32.RegConvertValue(valueType, customPropRegValBuff);
                success = true;
            }

            return success;
        }

        #region Removal/Eject Operations

        /// <summary>
        ///	Gets the first level children devInst
        /// </summary>
        public static uint[] GetChildrenDevInsts(uint devInst)
        {
            // The devInst is wrapped in a DeviceNode, and only the DevInst values of its Children
            // are returned as an array.
            DeviceNode pWrapper = new DeviceNode(devInst);
            return pWrapper.Children.Select(x => x.DevInst).ToArray();
        }

        #endregion
    }
}
