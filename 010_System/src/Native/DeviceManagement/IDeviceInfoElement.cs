using System.Collections.Generic;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// A device node reached through a SetupAPI device info set: its device properties, its
    /// custom registry values, and parent and children wrapped the same way.
    /// </summary>
    public interface IDeviceInfoElement : IDeviceNode
    {
        new IReadOnlyList<IDeviceInfoElement> Children { get; }
        IReadOnlyDictionary<string, object> CustomRegistryProperties { get; }
        IReadOnlyDictionary<PKEY, object> DeviceProperties { get; }
        new IDeviceInfoElement Parent { get; }
    }

    /// <summary>
    /// Makes the element for a device info set entry: a setup device element, or an interface
    /// element for a device interface. False when the provider does not handle the entry.
    /// </summary>
    internal interface IDeviceInfoElementProvider
    {
        bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement result);
        bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement result);
    }
}
