/*
 * Single-usage counterpart of HIDP_USAGE_RANGE. Each value sits in the slot of the range's minimum
 * and padding fills each maximum slot, so both 16-byte structures can overlay at the same offset.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDP_SINGLE_USAGE
    {
        public ushort Usage;
        private ushort Reserved1;           // Padding
        public ushort StringIndex;
        private ushort Reserved2;           // Padding
        public ushort DesignatorIndex;
        private ushort Reserved3;           // Padding
        public ushort DataIndex;
        private ushort Reserved4;           // Padding
    }
}
