/*
 * Debugger event data for a loaded DLL: file handle, base address, debug-info location and
 * image-name pointer.
 */
namespace System.Native;

public struct LOAD_DLL_DEBUG_INFO
{
  public nint hFile;
  public nint lpBaseOfDll;
  public uint dwDebugInfoFileOffset;
  public uint nDebugInfoSize;
  public nint lpImageName;
  /// <summary>
  /// Says whether the string at lpImageName is Unicode.
  /// </summary>
  public ushort fUnicode;
}
