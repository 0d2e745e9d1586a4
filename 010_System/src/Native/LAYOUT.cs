/*
 * Device-context layout flags, with ERROR holding the all-ones value.
 */
namespace System.Native;

public enum LAYOUT : uint
{
  ERROR = 0xFFFFFFFF, // GDI_ERROR
  /// <summary>
  /// LTR is zero, so testing for it means checking that the RTL bit is clear, not using HasFlag.
  /// </summary>
  LTR = 0x00000000,
  RTL = 0x00000001,
  BITMAPORIENTATIONPRESERVED = 0x00000008,
}
