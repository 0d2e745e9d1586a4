/*
 * Message codes for an address-entry control, numbered upward from WM.USER: USER + 100 through
 * USER + 105.
 */
namespace System.Native;

public enum IPM /* : int */
{
  CLEARADDRESS = (int)WM.USER + 100,
  SETADDRESS = (int)WM.USER + 101,
  GETADDRESS = (int)WM.USER + 102,
  SETRANGE = (int)WM.USER + 103,
  SETFOCUS = (int)WM.USER + 104,
  ISBLANK = (int)WM.USER + 105,
}
