/*
 * Tooltip notifications; NEEDTEXT is marked obsolete and reuses GETDISPINFO's -530.
 */
namespace System.Native {
  using System;

  public enum TTN {
    GETDISPINFO = -530, 
    SHOW = -521, 
    POP = -522, 
    LINKCLICK = -523, 
    [Obsolete("Use GETDISPINFO")]
    NEEDTEXT = GETDISPINFO
  }
}
