/*
 * Extended tree-view style bits, each a single distinct bit; the enum lacks [Flags], so combined
 * values print as numbers, not member names.
 */
namespace System.Native
{
    public enum TVS_EX : int
    {
        NOSINGLECOLLAPSE = 0x0001,
        MULTISELECT = 0x0002,
        DOUBLEBUFFER = 0x0004,
        NOINDENTSTATE = 0x0008,
        RICHTOOLTIP = 0x0010,
        AUTOHSCROLL = 0x0020,
        FADEINOUTEXPANDOS = 0x0040,
        PARTIALCHECKBOXES = 0x0080,
        EXCLUSIONCHECKBOXES = 0x0100,
        DIMMEDCHECKBOXES = 0x0200,
        DRAWIMAGEASYNC = 0x0400
    }
}
