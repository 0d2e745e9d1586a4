/*
 * Drag list messages numbered above 0x400; BEGINDRAG, for example, is 0x400 + 0x85.
 */
using System.Native;
namespace System.Native
{
    public enum DL
    {
        BEGINDRAG = 0x0485,
        DRAGGING = 0x0486,
        DROPPED = 0x0487,
        CANCELDRAG = 0x0488
    }
}
