using System.Diagnostics.CodeAnalysis;

namespace System.Native;

struct LVINSERTGROUPSORTED
{
  /// <summary>
  /// Keep the delegate referenced until the insertion call returns.
  /// </summary>
  public FNLVGROUPCOMPARE pfnGroupCompare;
  public nint       pvData;     // Data to pass to pfnCmp.
  public LVGROUP    lvGroup;    // The group to insert.
}
