/*
 * Tree-view border flags, one bit per axis, so XBORDER | YBORDER gives 3.
 */
namespace System.Native
{
    public enum TVSBF : int
    {
        XBORDER = 0x00000001,
        YBORDER = 0x00000002,
    }
}
