/*
 * Models a WMI association between a computer system and one of its network connections, with
 * typed getters that read the GroupComponent and PartComponent properties from the wrapped
 * management object.
 */
using System;
using System.Management;

namespace System.Native.WMI
{
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("8502C4F7-5FBB-11D2-AAC1-006008C78BC7"),
    DynamicAttribute, ProviderAttribute("CIMWin32")]
    // [requires: Windows XP or later]
    class Win32_SystemNetworkConnections : WMI.CIM_SystemComponent<Win32_NetworkConnection, Win32_ComputerSystem>
    {
        /// <summary>
        /// See base class
        /// </summary>
        public override Win32_ComputerSystem GroupComponent { get { return ManagementObject.GetValue<Win32_ComputerSystem>("GroupComponent"); } }
        /// <summary>
        /// See base class
        /// </summary>
        public override Win32_NetworkConnection PartComponent { get { return ManagementObject.GetValue<Win32_NetworkConnection>("PartComponent"); } }
        /// <summary>
        /// The management object goes to the base class, and each getter reads from it on every
        /// access rather than caching a value.
        /// </summary>
        public Win32_SystemNetworkConnections(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
