/*
 * Low-level keyboard hook message kinds, equal to the matching WM key and char message values so
 * either can be cast to the other.
 */
namespace System.Native;

public enum KBDLLHOOKTYPE : uint
{
  KEYDOWN = (uint)WM.KEYDOWN,
  KEYUP = (uint)WM.KEYUP,
  CHAR = (uint)WM.CHAR,
  SYSKEYDOWN = (uint)WM.SYSKEYDOWN,
  SYSKEYUP = (uint)WM.SYSKEYUP,
  SYSCHAR = (uint)WM.SYSCHAR,
}
