/*
 * Abstract computer-system description that adds load information, power-management capabilities,
 * state and reset capability to CIM_ComputerSystem. It declares one operation, SetPowerState, and
 * derived classes implement all members.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Native.WMI;

namespace System.Native.WMI
{
    [Abstract]
    [AMENDMENT]
    [Guid("8502C526-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class CIM_UnitaryComputerSystem : CIM_ComputerSystem
    {
        public abstract string[] InitialLoadInfo { get; }
        public abstract string LastLoadInfo { get; }
        public abstract Win32_PowerCaps[] PowerManagementCapabilities { get; }
        public abstract bool PowerManagementSupported { get; }
        public abstract Win32_PowerState PowerState { get; }
        public abstract Win32_ResetCapibility ResetCapability { get; }

        /// <summary>
        /// Takes the requested power state and a time, and reports its outcome as a uint.
        /// </summary>
        public abstract uint SetPowerState(Win32_PowerState PowerState, DateTime Time);

        protected CIM_UnitaryComputerSystem(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
    }
}
