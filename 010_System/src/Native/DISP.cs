/*
 * Display change results: zero means success, 1 means a restart is needed, and every negative
 * value is a failure.
 */
namespace System.Native
{
    public enum DISP
    {
        CHANGE_RESTART = 1,
        CHANGE_SUCCESSFUL = 0,
        CHANGE_FAILED = -1,
        CHANGE_BADMODE = -2,
        CHANGE_NOTUPDATED = -3,
        CHANGE_BADFLAGS = -4,
        CHANGE_BADPARAM = -5,
        CHANGE_BADDUALVIEW = -6
    }
}
