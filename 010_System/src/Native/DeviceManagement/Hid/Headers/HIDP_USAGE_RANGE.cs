/*
 * Eight ushort min/max pairs, 16 bytes in all, that share offset 56 with HIDP_SINGLE_USAGE in the
 * caps structures.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDP_USAGE_RANGE
    {
        public ushort UsageMin;
        public ushort UsageMax;
        public ushort StringMin;
        public ushort StringMax;
        public ushort DesignatorMin;
        public ushort DesignatorMax;
        public ushort DataIndexMin;
        public ushort DataIndexMax;
    }
}
