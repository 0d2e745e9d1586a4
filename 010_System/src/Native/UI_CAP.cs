/*
 * Capability bits, one distinct bit per member, so values can be ORed together.
 */
namespace System.Native
{
    public enum UI_CAP : int
    {
        CAP_2700 = 0x00000001,
        ROT90 = 0x00000002,
        ROTANY = 0x00000004,
    }
}
