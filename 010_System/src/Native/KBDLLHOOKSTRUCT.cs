/*
 * Data passed to a low-level keyboard hook: key code, scan code, flags, timestamp and extra info.
 */
namespace System.Native;

public struct KBDLLHOOKSTRUCT
{
  public int VkCode;
  public int ScanCode;
  public int Flags;
  public int Time;
  public nint DwExtraInfo;
}
