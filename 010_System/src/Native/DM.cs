/*
 * Dialog messages 0x400, 0x401 and 0x402, for getting and setting the default button id and for
 * repositioning.
 */
using System.Native;
namespace System.Native
{
    public enum DM
    {
        GETDEFID = 0x0400,
        SETDEFID = 0x0401,
        REPOSITION = 0x0402
    }
}
