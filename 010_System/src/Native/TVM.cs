/*
 * Tree view messages as TV_FIRST offsets, all assigned explicitly, except the two unicode format
 * messages, which come from CommonControlMessages.
 */
namespace System.Native {
  public enum TVM {
    DELETEITEM = WindowMessages.TV_FIRST + 1, 
    EXPAND = WindowMessages.TV_FIRST + 2, 
    GETITEMRECT = WindowMessages.TV_FIRST + 4,
    GETCOUNT = WindowMessages.TV_FIRST + 5, 
    GETINDENT = WindowMessages.TV_FIRST + 6, 
    SETINDENT = WindowMessages.TV_FIRST + 7,
    GETIMAGELIST = WindowMessages.TV_FIRST + 8, 
    SETIMAGELIST = WindowMessages.TV_FIRST + 9, 
    GETNEXTITEM = WindowMessages.TV_FIRST + 10,
    SELECTITEM = WindowMessages.TV_FIRST + 11, 
    /// <summary>
    /// GETITEM, SETITEM and EDITLABEL use offsets 62, 63 and 65, out of order with their
    /// neighbours; each value comes only from its initializer.
    /// </summary>
    GETITEM = WindowMessages.TV_FIRST + 62, 
    SETITEM = WindowMessages.TV_FIRST + 63, 
    EDITLABEL = WindowMessages.TV_FIRST + 65,
    GETEDITCONTROL = WindowMessages.TV_FIRST + 15, 
    GETVISIBLECOUNT = WindowMessages.TV_FIRST + 16, 
    HITTEST = WindowMessages.TV_FIRST + 17,
    CREATEDRAGIMAGE = WindowMessages.TV_FIRST + 18, 
    SORTCHILDREN = WindowMessages.TV_FIRST + 19, 
    ENSUREVISIBLE = WindowMessages.TV_FIRST + 20,
    SORTCHILDRENCB = WindowMessages.TV_FIRST + 21, 
    ENDEDITLABELNOW = WindowMessages.TV_FIRST + 22, 
    /// <summary>
    /// GETISEARCHSTRING at +64 sits between SETITEM and EDITLABEL in value.
    /// </summary>
    GETISEARCHSTRING = WindowMessages.TV_FIRST + 64,
    SETTOOLTIPS = WindowMessages.TV_FIRST + 24, 
    GETTOOLTIPS = WindowMessages.TV_FIRST + 25, 
    SETINSERTMARK = WindowMessages.TV_FIRST + 26,
    /// <summary>
    /// These two are taken from CommonControlMessages rather than TV_FIRST, so a change to TV_FIRST
    /// leaves them unchanged.
    /// </summary>
    SETUNICODEFORMAT = CommonControlMessages.CCM_SETUNICODEFORMAT,//8197,
    GETUNICODEFORMAT = CommonControlMessages.CCM_GETUNICODEFORMAT,//8198,
    SETITEMHEIGHT = WindowMessages.TV_FIRST + 27, 
    GETITEMHEIGHT = WindowMessages.TV_FIRST + 28,
    SETBKCOLOR = WindowMessages.TV_FIRST + 29, 
    SETTEXTCOLOR = WindowMessages.TV_FIRST + 30, 
    GETBKCOLOR = WindowMessages.TV_FIRST + 31,
    GETTEXTCOLOR = WindowMessages.TV_FIRST + 32, 
    SETSCROLLTIME = WindowMessages.TV_FIRST + 33, 
    GETSCROLLTIME = WindowMessages.TV_FIRST + 34,
    SETINSERTMARKCOLOR = WindowMessages.TV_FIRST + 37, 
    GETINSERTMARKCOLOR = WindowMessages.TV_FIRST + 38, 
    /// <summary>
    /// SETBORDER is +35 even though it is listed after +37 and +38.
    /// </summary>
    SETBORDER = WindowMessages.TV_FIRST + 35,
    GETITEMSTATE = WindowMessages.TV_FIRST + 39, 
    SETLINECOLOR = WindowMessages.TV_FIRST + 40, 
    GETLINECOLOR = WindowMessages.TV_FIRST + 41,
    MAPACCIDTOIntPtr = WindowMessages.TV_FIRST + 42, 
    MAPIntPtrTOACCID = WindowMessages.TV_FIRST + 43, 
    SETEXTENDEDSTYLE = WindowMessages.TV_FIRST + 44,
    GETEXTENDEDSTYLE = WindowMessages.TV_FIRST + 45, 
    /// <summary>
    /// INSERTITEM is +50, and offsets +46 to +49 have no member.
    /// </summary>
    INSERTITEM = WindowMessages.TV_FIRST + 50, 
    SETAUTOSCROLLINFO = WindowMessages.TV_FIRST + 59,
    /// <summary>
    /// SETHOT at +58 comes before SETAUTOSCROLLINFO at +59 in value, though it is listed after it.
    /// </summary>
    SETHOT = WindowMessages.TV_FIRST + 58, 
    /// <summary>
    /// GETSELECTEDCOUNT through GETITEMPARTRECT run from +70 to +72.
    /// </summary>
    GETSELECTEDCOUNT = WindowMessages.TV_FIRST + 70, 
    SHOWINFOTIP = WindowMessages.TV_FIRST + 71, 
    GETITEMPARTRECT = WindowMessages.TV_FIRST + 72
  }
}
