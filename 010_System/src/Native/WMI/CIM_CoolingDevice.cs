using System;
using System.Management;

namespace System.Native.WMI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Heat regulation device.
    /// </summary>
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("9565979A-7D80-11D2-AAD3-006008C78BC7"),
    Abstract]
    // [requires: Windows XP or later]
    abstract class CIM_CoolingDevice : CIM_LogicalDevice
    {
        /// <summary>
        /// If True, the device provides active cooling.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract bool ActiveCooling { get; }
        /// <summary>
        /// Protected so that only concrete cooling device classes can be built from a management
        /// object.
        /// </summary>
        protected CIM_CoolingDevice(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
