using System.Native.DeviceManagement;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// Device node status bits (cfgmgr32 DN_*) the drivers test on a device's state.
    /// </summary>
    public static class HardwareDeviceStates
    {
        /// <summary>DN_REMOVABLE: the device can be removed (it is plugged in).</summary>
        public const DeviceNodeState Remove = (DeviceNodeState)0x00004000;
    }
}
