/*
 * A serializable struct pairing a style value with a description array marshaled inline as 32
 * characters.
 */
namespace System.Native {
  using Runtime.InteropServices;
  using System;

  [Serializable()] public struct STYLEBUF {
    int dwStyle;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
    char[] szDescription;
  }
}
