/*
 * Declares a read-only, disposable list of device elements backed by a native handle, queried
 * through Try-style methods that report success as a bool and return results through out
 * parameters. The signatures form a chain. A member index yields a device record, passed by ref to
 * get its instance id, properties, interfaces, driver lists and registry keys. Interface records
 * then feed detail, path and interface-property lookups, and driver records feed detail lookups.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// List access over elements sits beside raw record access, and Filter exposes the filter the
    /// set reports.
    /// </summary>
    interface IDeviceInfoSet : IReadOnlyList<IDeviceInfoElement>, IDisposable
    {
        IDeviceInfoElementProvider ElementProvider { get; }
        /// <summary>
        /// Non-Try counterpart of TryGetDeviceInstanceId: it returns the string directly, so how it
        /// reports failure is decided by the implementation.
        /// </summary>
        string GetDeviceInstanceId(ref Headers.SP_DEVINFO_DATA deviceInfoData);
        /// <summary>
        /// Yields the property keys present on one device, which can then be passed to
        /// TryGetDeviceProperty.
        /// </summary>
        bool TryGetDevicePropertyKeys(ref Headers.SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<PKEY> result);
        DeviceInfoSetFilter Filter { get; }
        SafeHandle Handle { get; }
        /// <summary>
        /// Pairs with TryGetDriverInfo and TryGetDriverInfos, which take the same SPDIT selector
        /// and enumerate entries by member index.
        /// </summary>
        bool TryBuildDriverInfoList(ref Headers.SP_DEVINFO_DATA deviceInfoData, Headers.SPDIT driverType);
        /// <summary>
        /// Takes no target-state argument, so the state applied comes from the implementation or
        /// from data already in the record.
        /// </summary>
        bool TryChangeState(ref Headers.SP_DEVINFO_DATA deviceInfoData);
        bool TryGetCustomDeviceProperty(ref Headers.SP_DEVINFO_DATA deviceInfoData, string customPropertyName, out object result);
        /// <summary>
        /// Same lookup as the overload above, but it also returns the registry value kind so
        /// callers can interpret the object.
        /// </summary>
        bool TryGetCustomDeviceProperty(ref Headers.SP_DEVINFO_DATA deviceInfoData, string customPropertyName, out RegistryValueKind valueType, out object result);
        /// <summary>
        /// Has the same signature as TryGetDeviceInfoData below: both map a member index to a
        /// device record.
        /// </summary>
        bool TryGetDeviceInfo(uint memberIndex, out Headers.SP_DEVINFO_DATA deviceInfoData);
        /// <summary>
        /// Combines the device record, interface and interface-detail lookups for one member index
        /// in a single call.
        /// </summary>
        bool TryGetDeviceInfoAndInterfaceAndDetail(Guid interfaceClassGuid, uint memberIndex, out Headers.SP_DEVINFO_DATA deviceInfoData, out Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out Headers.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData);
        bool TryGetDeviceInfoData(uint memberIndex, out Headers.SP_DEVINFO_DATA deviceInfoData);
        bool TryGetDeviceInfos(out IReadOnlyList<Headers.SP_DEVINFO_DATA> deviceInfos);
        bool TryGetDeviceInstanceId(ref Headers.SP_DEVINFO_DATA deviceInfoData, out string result);
        bool TryGetDeviceInterface(Guid interfaceClassGuid, uint memberIndex, out Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData);
        /// <summary>
        /// Unlike the overload above, this one restricts enumeration to interfaces of the given
        /// device.
        /// </summary>
        bool TryGetDeviceInterface(ref Headers.SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData);
        bool TryGetDeviceInterfaceAndDetail(ref Headers.SP_DEVINFO_DATA deviceInfoData, Guid interfaceClassGuid, uint memberIndex, out Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out Headers.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData);
        /// <summary>
        /// Same parameters as the overload above, reordered and without a member index; the
        /// argument order is what selects between them.
        /// </summary>
        bool TryGetDeviceInterfaceAndDetail(Guid interfaceClassGuid, ref Headers.SP_DEVINFO_DATA deviceInfoData, out Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out Headers.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData);
        bool TryGetDeviceInterfaceDetail(ref Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out Headers.SP_DEVICE_INTERFACE_DETAIL_DATA result);
        bool TryGetDeviceInterfaceProperty(ref Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, PKEY key, out object value);
        /// <summary>
        /// List forms of TryGetDeviceInterface, for the whole set or, in the next overload, one
        /// device.
        /// </summary>
        bool TryGetDeviceInterfaces(Guid interfaceClassGuid, out IReadOnlyList<Headers.SP_DEVICE_INTERFACE_DATA> result);
        bool TryGetDeviceInterfaces(Guid interfaceClassGuid, ref Headers.SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<Headers.SP_DEVICE_INTERFACE_DATA> result);
        bool TryGetDevicePath(ref Headers.SP_DEVICE_INTERFACE_DATA deviceInterfaceData, out string result);
        bool TryGetDeviceProperty(ref Headers.SP_DEVINFO_DATA deviceInfoData, PKEY key, out object result);
        /// <summary>
        /// Reads a DRP-selected property and returns its RegistryValueKind alongside the value.
        /// </summary>
        bool TryGetDeviceRegistryProperty(ref Headers.SP_DEVINFO_DATA deviceInfoData, DRP property, out RegistryValueKind valueType, out object result);
        bool TryGetDriverInfo(ref Headers.SP_DEVINFO_DATA deviceInfoData, Headers.SPDIT driverType, uint memberIndex, out Headers.SP_DRVINFO_DATA driverInfoData);
        bool TryGetDriverInfoDetail(ref Headers.SP_DEVINFO_DATA deviceInfoData, ref Headers.SP_DRVINFO_DATA driverInfo, out Headers.SP_DRVINFO_DETAIL_DATA driverInfoDetail);
        bool TryGetDriverInfoDetail(ref Headers.SP_DRVINFO_DATA driverInfo, out Headers.SP_DRVINFO_DETAIL_DATA driverInfoDetail);
        bool TryGetDriverInfos(Headers.SPDIT driverType, out IReadOnlyList<Headers.SP_DRVINFO_DATA> result);
        bool TryGetDriverInfos(Headers.SPDIT driverType, ref Headers.SP_DEVINFO_DATA deviceInfoData, out IReadOnlyList<Headers.SP_DRVINFO_DATA> result);
        /// <summary>
        /// Reverse lookups from a device id or DEVINST to the member index that TryGetDeviceInfo
        /// accepts.
        /// </summary>
        bool TryGetMemberIndex(string deviceId, out uint result);
        bool TryGetMemberIndex(DEVINST devInst, out uint result);
        bool TryOpenDeviceRegistryKey(ref Headers.SP_DEVINFO_DATA deviceInfoData, out RegistryKey result);
        /// <summary>
        /// Full form of the registry-key opener, with explicit scope, key type and access rights.
        /// </summary>
        bool TryOpenDeviceRegistryKey(ref Headers.SP_DEVINFO_DATA deviceInfoData, Headers.DICS_FLAG scope, Headers.DIREG_DEV keyType, REGSAM security, out RegistryKey result);
    }
}
