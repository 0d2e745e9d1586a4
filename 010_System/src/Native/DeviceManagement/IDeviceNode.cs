/*
 * Declares a node in a device tree. Parent and Children link the nodes and Depth gives a node's
 * level. The remaining properties expose identification, driver, bus, location, removal-policy and
 * security data as strings, ints, string arrays or GUIDs.
 */
using System.Collections.Generic;

namespace System.Native.DeviceManagement
{
    public interface IDeviceNode
    {
        int Address { get; }
        int BusNumber { get; }
        Guid BusTypeGuid { get; }
        int Capabilities { get; }
        string Characteristics { get; }
        IReadOnlyList<IDeviceNode> Children { get; }
        string[] CompatibleIds { get; }
        int ConfigFlags { get; }
        uint Depth { get; }
        string DeviceDesc { get; }
        string DeviceId { get; }
        string DeviceType { get; }
        DEVINST DevInst { get; }
        string Driver { get; }
        string EnumeratorName { get; }
        string Exclusive { get; }
        string FriendlyName { get; }
        string[] HardwareIds { get; }
        int InstallState { get; }
        /// <summary>
        /// The only settable property here, so enabling or disabling a device goes through this
        /// setter.
        /// </summary>
        bool IsEnabled { get; set; }
        int LegacyBusType { get; }
        string LocationInformation { get; }
        string[] LocationPaths { get; }
        string LowerFilters { get; }
        string Mfg { get; }
        IDeviceNode Parent { get; }
        string PhysicalDeviceObjectName { get; }
        /// <summary>
        /// Values are typed as object, so callers must cast according to the type each PKEY
        /// denotes.
        /// </summary>
        IReadOnlyDictionary<PKEY, object> DevNodeProperties { get; }
        int RemovalPolicy { get; }
        int RemovalPolicyHwDefault { get; }
        string RemovalPolicyOverride { get; }
        string Security { get; }
        string SecuritySds { get; }
        string Service { get; }
        DeviceClass SetupClass { get; }
        DeviceNodeStatus Status { get; }
        string UINumber { get; }
        string UINumberDescFormat { get; }
        string[] UpperFilters { get; }
        /// <summary>
        /// Parent has no setter, so this method is the only way the interface offers to change it.
        /// Updating the new parent's Children to match is up to the implementation.
        /// </summary>
        void SetParent(IDeviceNode value);
    }
}
