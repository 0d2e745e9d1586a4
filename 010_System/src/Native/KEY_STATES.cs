/*
 * Bits in a key-state result: Pressed is the high bit of a 16-bit value and Toggled the low bit.
 */
namespace System.Native;

[Flags]
public enum KEY_STATES /* : int */
{
  Pressed = 0x8000,
  Toggled = 0x0001,
}
