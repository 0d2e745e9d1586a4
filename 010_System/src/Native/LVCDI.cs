/*
 * Marks whether a custom-draw item is an item (0) or a group (1).
 */
namespace System.Native;

public enum LVCDI /* : int */
{
  ITEM = 0x0000,
  GROUP = 0x0001,
}
