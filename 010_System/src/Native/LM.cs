/*
 * Link-control message codes, starting at 0x700.
 */
namespace System.Native;

public enum LM /* : int */
{
  HITTEST = 0x700,
  GETIDEALHEIGHT = 0x701,
  SETITEM = 0x702,
  GETITEM = 0x703,
  /// <summary>
  /// An alias that shares GETIDEALHEIGHT's value 0x701, so both names send the same message.
  /// </summary>
  GETIDEALSIZE = GETIDEALHEIGHT,
}
