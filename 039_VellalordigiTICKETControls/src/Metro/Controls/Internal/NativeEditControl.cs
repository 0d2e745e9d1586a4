/*
 * Wraps a native edit window handle by passing it to NativeControlBase.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
  internal class NativeEditControl : NativeControlBase
  {
    public NativeEditControl(IntPtr hWnd)
      : base(hWnd)
    {
    }
  }
}
