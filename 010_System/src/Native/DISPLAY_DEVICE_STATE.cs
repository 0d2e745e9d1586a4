/*
 * State bits of a display device, combined with OR; ATTACHED_TO_DESKTOP | PRIMARY_DEVICE is 0x5,
 * and the last three members use high bits.
 */
using System.Native;
namespace System.Native
{
    [Flags]
    public enum DISPLAY_DEVICE_STATE : uint
    {
        ATTACHED_TO_DESKTOP = 0x00000001,
        MULTI_DRIVER = 0x00000002,
        PRIMARY_DEVICE = 0x00000004,
        MIRRORING_DRIVER = 0x00000008,
        VGA_COMPATIBLE = 0x00000010,
        REMOVABLE = 0x00000020,
        MODES_PRUNED = 0x08000000,
        REMOTE = 0x04000000,
        DISCONNECT = 0x02000000
    }
}
