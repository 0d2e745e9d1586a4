/*
 * Picks who performs color matching: nobody, the system, the driver or the device.
 */
using System.Native;
namespace System.Native
{
    public enum DMICMMETHOD : uint
    {
        NONE = 1U,
        SYSTEM = 2U,
        DRIVER = 3U,
        DEVICE = 4U
    }
}
