/*
 * Item and group index pair, with fields visible only inside this assembly.
 */
namespace System.Native;

public struct LVITEMINDEX
{
  internal int iItem;
  internal int iGroup;
}
