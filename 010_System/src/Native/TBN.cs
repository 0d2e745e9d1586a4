/*
 * Toolbar notification codes, negative values that count down from -701 to -728.
 */
namespace System.Native {
  public enum TBN {
    BEGINDRAG = -701, 
    ENDDRAG = -702, 
    BEGINADJUST = -703,
    ENDADJUST = -704, 
    RESET = -705, 
    QUERYINSERT = -706, 
    QUERYDELETE = -707, 
    TOOLBARCHANGE = -708,
    CUSTHELP = -709, 
    DROPDOWN = -710,
    /// <summary>
    /// The values -711, -716 and -718 have no member, so casting any of them gives an unnamed TBN
    /// value.
    /// </summary>
    GETOBJECT = -712, 
    HOTITEMCHANGE = -713, 
    DRAGOUT = -714, 
    DELETINGBUTTON = -715,
    GETDISPINFO = -717,
    GETINFOTIP = -719,
    GETBUTTONINFO = -720,
    RESTORE = -721,
    SAVE = -722,
    INITCUSTOMIZE = -723,
    WRAPHOTITEM = -724, 
    DUPACCELERATOR = -725, 
    WRAPACCELERATOR = -726, 
    DRAGOVER = -727, 
    MAPACCELERATOR = -728
  }
}
