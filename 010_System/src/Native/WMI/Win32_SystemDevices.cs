/*
 * Maps the CIMWin32 association between a system and its devices to typed objects: each getter
 * reads the named endpoint from the wrapped management object and converts it with GetValue to a
 * generic type parameter.
 */
#region Using Directitves

using System.Management;
using System.Runtime.InteropServices;

#endregion

namespace System.Native.WMI
{
    [ProviderAttribute("CIMWin32")]
    [AMENDMENT]
    [DynamicAttribute]
    [Guid("8502C4F4-5FBB-11D2-AAC1-006008C78BC7")]
    internal class Win32_SystemDevices<TGroupComponent, TPartComponent> : CIM_SystemDevice<TGroupComponent, TPartComponent>
        where TGroupComponent : CIM_LogicalDevice
        where TPartComponent : CIM_System
    {
        /// <summary>
        /// This endpoint is typed by TPartComponent, the CIM_System side, while PartComponent below
        /// is typed by TGroupComponent, the device side.
        /// </summary>
        public override TPartComponent GroupComponent
        {
            get
            {
                return ManagementObject.GetValue<TPartComponent>("GroupComponent");
            }
        }

        public override TGroupComponent PartComponent
        {
            get
            {
                return ManagementObject.GetValue<TGroupComponent>("PartComponent");
            }
        }

        public Win32_SystemDevices(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
