/*
 * Mask bits that say which list-view item fields are valid.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVIF //: int
{
  TEXT = 0x00000001,
  IMAGE = 0x00000002,
  PARAM = 0x00000004,
  STATE = 0x00000008,
  INDENT = 0x00000010,
  NORECOMPUTE = 0x00000800,
  DI_SETITEM = 0x00001000,
  /// <summary>
  /// GROUPID and COLUMNS fall between INDENT and NORECOMPUTE in value, even though they are listed
  /// last.
  /// </summary>
  GROUPID = 0x00000100,
  COLUMNS = 0x00000200,
}
