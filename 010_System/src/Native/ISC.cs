/*
 * Bit flags for the IME user-interface parts a window shows.
 */
namespace System.Native;

public enum ISC : uint
{
  SHOWUICANDIDATEWINDOW = 1U << 0,
  SHOWUICOMPOSITIONWINDOW = 1U << 31,
  SHOWUIGUIDELINE = 1U << 30,
  /// <summary>
  /// 0xF covers bits 0 to 3. SHOWUIALL adds bits 30 and 31 to this, which gives 0xC000000F.
  /// </summary>
  SHOWUIALLCANDIDATEWINDOW = 0xF,
  SHOWUIALL = 0xC000000F,
}
