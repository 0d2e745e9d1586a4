/*
 * Tooltip messages as WM_USER offsets; every member is assigned explicitly, so the order of
 * members does not set their values.
 */
namespace System.Native {
  public enum TTM {
    /// <summary>
    /// SETDELAYTIME is WM_USER + 3, and offset 2 has no member.
    /// </summary>
    ACTIVATE = WindowMessages.WM_USER + 1, SETDELAYTIME = WindowMessages.WM_USER + 3,
    ADDTOOL = WindowMessages.WM_USER + 50, 
    DELTOOL = WindowMessages.WM_USER + 51, 
    NEWTOOLRECT = WindowMessages.WM_USER + 52,
    /// <summary>
    /// RELAYEVENT (+7) and GETTOOLCOUNT (+13) are listed among the +50s but keep their low offsets.
    /// </summary>
    RELAYEVENT = WindowMessages.WM_USER + 7, 
    GETTOOLINFO = WindowMessages.WM_USER + 53, 
    SETTOOLINFO = WindowMessages.WM_USER + 54, 
    HITTEST = WindowMessages.WM_USER + 55,
    GETTEXT = WindowMessages.WM_USER + 56, 
    UPDATETIPTEXT = WindowMessages.WM_USER + 57, 
    GETTOOLCOUNT = WindowMessages.WM_USER + 13,
    ENUMTOOLS = WindowMessages.WM_USER + 58, 
    GETCURRENTTOOL = WindowMessages.WM_USER + 59, 
    WINDOWFROMPOINT = WindowMessages.WM_USER + 16, 
    TRACKACTIVATE = WindowMessages.WM_USER + 17, 
    TRACKPOSITION = WindowMessages.WM_USER + 18,
    SETTIPBKCOLOR = WindowMessages.WM_USER + 19, 
    SETTIPTEXTCOLOR = WindowMessages.WM_USER + 20, 
    GETDELAYTIME = WindowMessages.WM_USER + 21,
    GETTIPBKCOLOR = WindowMessages.WM_USER + 22, 
    GETTIPTEXTCOLOR = WindowMessages.WM_USER + 23, 
    SETMAXTIPWIDTH = WindowMessages.WM_USER + 24,
    GETMAXTIPWIDTH = WindowMessages.WM_USER + 25, 
    SETMARGIN = WindowMessages.WM_USER + 26, 
    GETMARGIN = WindowMessages.WM_USER + 27,
    POP = WindowMessages.WM_USER + 28, 
    UPDATE = WindowMessages.WM_USER + 29, 
    GETBUBBLESIZE = WindowMessages.WM_USER + 30,
    ADJUSTRECT = WindowMessages.WM_USER + 31,
    /// <summary>
    /// Offset 32 is skipped, so SETTITLE is WM_USER + 33.
    /// </summary>
    SETTITLE = WindowMessages.WM_USER + 33, 
    POPUP = WindowMessages.WM_USER + 34, 
    /// <summary>
    /// GETTITLE at WM_USER + 35 has the same value as TB.GETTOOLTIPS, since both enums build on the
    /// same WM_USER.
    /// </summary>
    GETTITLE = WindowMessages.WM_USER + 35, 
    /// <summary>
    /// SETWINDOWTHEME is 0x2000 + 11, not based on WM_USER, so it keeps that value whatever WM_USER
    /// is.
    /// </summary>
    SETWINDOWTHEME = 0x2000 + 11
  }
}
