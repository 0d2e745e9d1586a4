/*
 * Header of a native block whose three offsets, counted in characters from its start, locate the
 * driver, device and output strings.
 */
using System.Native;
namespace System.Native
{
    internal struct DEVNAMES
    {
        public ushort DriverOffset;
        public ushort DeviceOffset;
        public ushort OutputOffset;
        public ushort Default;
    }
}
