/*
 * Window message numbers for up-down (spin) controls; 1125 to 1138 run consecutively, while the
 * Unicode-format pair sits apart at 0x2005 and 0x2006.
 */
namespace System.Native
{
    public enum UDM : int {
        SETRANGE = 1125,
        GETRANGE = 1126,
        SETPOS = 1127,
        GETPOS = 1128,
        SETBUDDY = 1129,
        GETBUDDY = 1130,
        SETACCEL = 1131,
        GETACCEL = 1132,
        SETBASE = 1133,
        GETBASE = 1134,
        SETRANGE32 = 1135,
        GETRANGE32 = 1136,
        SETPOS32 = 1137,
        GETPOS32 = 1138,
        SETUNICODEFORMAT = 8197, // (0x2005)
        GETUNICODEFORMAT = 8198 // (0x2006)
    }
}
