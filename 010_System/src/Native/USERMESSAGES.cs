/*
 * Extra window-message numbers; only WM_CTLCOLOR (0x0019) is defined here.
 */
namespace System.Native
{
    public enum UserMessages : int
    {
        WM_CTLCOLOR = 0x0019
    }
}
