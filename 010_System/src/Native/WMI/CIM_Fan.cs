using System;
using System.Management;

namespace System.Native.WMI
{
    /// <summary>
    /// Rotary device that blows air across heat dissipating components within a system enclosure to keep components at a specific fahrenheit or celsius temperature.
    /// </summary>
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("0A59C856-E3D4-11d2-8601-0000F8102E5F"),
    Abstract]
    // [requires: Windows XP or later]
    abstract class CIM_Fan : CIM_CoolingDevice
    {
        /// <summary>
        /// Desired fan rotation speed in revolutions-per-minute (RPMs).
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract ulong DesiredSpeed { get; }
        /// <summary>
        /// If True, then the DesiredSpeed property above can be set, and the fan speed can be varied to change the cool rate.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract bool VariableSpeed { get; }
        /// <summary>
        /// Protected; a subclass has to implement DesiredSpeed and VariableSpeed as well as
        /// ActiveCooling.
        /// </summary>
        protected CIM_Fan(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
