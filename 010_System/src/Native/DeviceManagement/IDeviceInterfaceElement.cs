/*
 * Describes a device interface that is also a device node, adding its path, class GUID and
 * properties, plus a SafeHandle opener and typed read and write through caller-supplied delegates.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    public interface IDeviceInterfaceElement : IDeviceInfoElement, IDeviceNode
    {
        string DevicePath { get; }
        Guid InterfaceClassGuid { get; }
        IReadOnlyDictionary<PKEY, object> InterfaceProperties { get; }
        bool IsDefault { get; }
        bool IsRemoved { get; }
        SafeHandle Open();
        bool TryRead<T>(Func<SafeHandle, T> getValueFromHandleDelegate, out T result);
        bool TryWrite<T>(Action<SafeHandle, T> writeValueDelegate, T value);
    }
}
