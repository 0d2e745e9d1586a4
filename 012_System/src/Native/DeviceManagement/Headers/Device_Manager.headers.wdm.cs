/*
 * Holds a single power constant, equal to cfgmgr32.POWER_SYSTEM_MAXIMUM but declared apart from
 * it.
 */
namespace System.Native.DeviceManagement.Headers
{
    internal static class wdm
    {
        public const int POWER_SYSTEM_MAXIMUM = 7;
    }
}
