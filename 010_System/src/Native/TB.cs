/*
 * Toolbar message codes built from WindowMessages.WM_USER plus an offset; a member with no
 * initializer takes the previous value plus one, and a few members are fixed numbers.
 */
namespace System.Native {
  public enum TB {
    ENABLEBUTTON = WindowMessages.WM_USER + 1, 
    /// <summary>
    /// CHECKBUTTON and PRESSBUTTON follow ENABLEBUTTON, so they are WM_USER + 2 and + 3, and
    /// HIGHLIGHTBUTTON ends at + 6.
    /// </summary>
    CHECKBUTTON, PRESSBUTTON,
    HIDEBUTTON, 
    INDETERMINATE, 
    HIGHLIGHTBUTTON,
    ISBUTTONENABLED = WindowMessages.WM_USER + 9, 
    /// <summary>
    /// Counting restarts at ISBUTTONENABLED and reaches WM_USER + 14 at ISBUTTONHIGHLIGHTED.
    /// </summary>
    ISBUTTONCHECKED, 
    ISBUTTONPRESSED,
    ISBUTTONHIDDEN, 
    ISBUTTONINDETERMINATE, 
    ISBUTTONHIGHLIGHTED,
    SETSTATE = WindowMessages.WM_USER + 17, 
    /// <summary>
    /// GETSTATE through COMMANDTOINDEX continue from SETSTATE, so COMMANDTOINDEX is WM_USER + 25.
    /// </summary>
    GETSTATE, 
    ADDBITMAP,
    ADDBUTTONS, 
    INSERTBUTTON, 
    DELETEBUTTON, 
    GETBUTTON, 
    BUTTONCOUNT, 
    COMMANDTOINDEX,
    ADDSTRINGA = WindowMessages.WM_USER + 28, 
    /// <summary>
    /// ADDSTRINGW and ADDSTRING are plain numbers rather than offsets, so they do not move with
    /// WM_USER.
    /// </summary>
    ADDSTRINGW = 1101, 
    GETITEMRECT = WindowMessages.WM_USER + 29, 
    /// <summary>
    /// BUTTONSTRUCTSIZE through AUTOSIZE run from WM_USER + 30 to + 33.
    /// </summary>
    BUTTONSTRUCTSIZE, 
    SETBUTTONSIZE, 
    SETBITMAPSIZE, 
    AUTOSIZE,
    GETTOOLTIPS = WindowMessages.WM_USER + 35, 
    SETTOOLTIPS = WindowMessages.WM_USER + 36,
    SETPARENT = WindowMessages.WM_USER + 37,
    SETROWS = WindowMessages.WM_USER + 39, 
    /// <summary>
    /// GETROWS is WM_USER + 40.
    /// </summary>
    GETROWS,
    SETCMDID = WindowMessages.WM_USER + 42,
    /// <summary>
    /// CHANGEBITMAP, GETBITMAP and GETBUTTONTEXTA are WM_USER + 43 to + 45.
    /// </summary>
    CHANGEBITMAP, 
    GETBITMAP, 
    GETBUTTONTEXTA, 
    GETBUTTONTEXTW = 1099, 
    REPLACEBITMAP = WindowMessages.WM_USER + 46, 
    /// <summary>
    /// SETINDENT through GETRECT count up from REPLACEBITMAP and end at WM_USER + 51.
    /// </summary>
    SETINDENT, 
    SETIMAGELIST, 
    GETIMAGELIST, 
    LOADIMAGES, 
    GETRECT,
    SETDISABLEDIMAGELIST = WindowMessages.WM_USER + 54, 
    /// <summary>
    /// GETDISABLEDIMAGELIST through GETTEXTROWS continue up to WM_USER + 61.
    /// </summary>
    GETDISABLEDIMAGELIST, 
    SETSTYLE,
    GETSTYLE, 
    GETBUTTONSIZE, 
    SETBUTTONWIDTH, 
    SETMAXTEXTROWS, 
    GETTEXTROWS,
    /// <summary>
    /// GETBUTTONTEXT repeats GETBUTTONTEXTW's 1099 and ADDSTRING repeats ADDSTRINGW's 1101, just as
    /// GETBUTTONINFO and SETBUTTONINFO repeat 1087 and 1088.
    /// </summary>
    GETBUTTONTEXT = 1099, 
    ADDSTRING = 1101,
    GETBITMAPFLAGS = WindowMessages.WM_USER + 41,
    GETBUTTONINFOW = 1087, 
    SETBUTTONINFOW = 1088,
    GETBUTTONINFOA = 1089,SETBUTTONINFOA = 1090,
    GETBUTTONINFO = 1087, 
    SETBUTTONINFO = 1088, 
    INSERTBUTTONW = 1091,
    ADDBUTTONSW = 1092, 
    HITTEST = 1093, 
    SETDRAWTEXTFLAGS = 1094,
  }
}
