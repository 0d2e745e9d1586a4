/*
 * Selection codes rather than bits: 0 disables, 1 enables and 2 enables all.
 */
namespace System.Native.DirectShow
{
    public enum AMSTREAMSELECTENABLEFLAGS : uint
    {
        DISABLE = 0x00000000,
        ENABLED = 0x00000001,
        ENABLEALL = 0x00000002,
    }
}
