/*
 * Stream selection info bits; ENABLED and EXCLUSIVE may both be set, giving 3.
 */
namespace System.Native.DirectShow
{
    public enum AMSTREAMSELECTINFOFLAGS : uint
    {
        ENABLED = 0x00000001,
        EXCLUSIVE = 0x00000002,
    }
}
