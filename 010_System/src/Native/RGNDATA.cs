/*
 * Pairs a region data header with an untyped buffer object.
 */
namespace System.Native {
  using System;
  using System.Native;

  public struct RGNDATA {
    public RGNDATAHEADER rdh;
    public object Buffer;
  }
}
