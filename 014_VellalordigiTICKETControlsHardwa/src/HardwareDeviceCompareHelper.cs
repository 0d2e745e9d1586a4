namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// Orders devices: a primary device by readiness (configured before not configured, then free
    /// to allocate before taken); a fallback device after every other.
    /// </summary>
    public static class HardwareDeviceCompareHelper
    {
        public static int DeviceIsPrimaryCompareTo<TDevice>(this TDevice device, TDevice other)
            where TDevice : IHardwareDevice
        {
            if (ReferenceEquals(device, other))
            {
                return 0;
            }

            if (other == null)
            {
                return -1;
            }

            return GetRank(other).CompareTo(GetRank(device));
        }

        /// <summary>
        /// A fallback device (one used only when nothing better is there) sorts after the others.
        /// </summary>
        public static int DeviceIsFallbackCompareTo<TDevice>(this TDevice device, TDevice other)
            where TDevice : IHardwareDevice
        {
            return ReferenceEquals(device, other) ? 0 : 1;
        }

        public static int DeviceIsNotFallbackCompareTo<TDevice>(this TDevice device, TDevice other)
            where TDevice : IHardwareDevice
        {
            return ReferenceEquals(device, other) ? 0 : -1;
        }

        private static int GetRank(IHardwareDevice device)
        {
            var state = device.DeviceState;
            return ((state & HardwareStates.Configured) != 0 ? 2 : 0) + ((state & HardwareStates.CanAllocate) != 0 ? 1 : 0);
        }
    }
}
