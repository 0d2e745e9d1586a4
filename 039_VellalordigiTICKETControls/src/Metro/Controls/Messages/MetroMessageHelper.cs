/*
 * Sends a Metro style value to a window as a custom message. Each method copies a BorderColors or
 * Padding into a fresh unmanaged buffer and sends it with Win32.SendMessage as lParam, with a zero
 * wParam. The buffer is freed in a finally block even if sending throws. Each value kind has its
 * own message id from 1026 to 1030, and the receiver must read the data during the call because
 * the pointer is invalid afterwards.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Native;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages {
  internal static class MetroMessageHelper {
    #region Methods

    /// <summary>
    /// Message 1027 notifies a border color change; the buffer is sized for one BorderColors and is freed
    /// as soon as the synchronous SendMessage returns.
    /// </summary>
    public static void SendBorderColorChanged(IntPtr hWnd, BorderColors value) {
      var handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BorderColors)));

      try {
        var wParam = IntPtr.Zero;

        // False because the fresh buffer holds no earlier structure whose contents would need
        // freeing.
        Marshal.StructureToPtr(value, handle, false);

        var result = Win32.SendMessage(hWnd, 1027u, wParam, handle);
      }
      finally {
        Marshal.FreeHGlobal(handle);
      }
    }

    /// <summary>
    /// Same pattern as the border colour message, with a Padding and message id 1026.
    /// </summary>
    public static void SendBorderThicknessChanged(IntPtr hWnd, Padding value) {
      var handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Padding)));

      try {
        var wParam = IntPtr.Zero;

        Marshal.StructureToPtr(value, handle, false);

        var result = Win32.SendMessage(hWnd, 1026u, wParam, handle);
      }
      finally {
        Marshal.FreeHGlobal(handle);
      }
    }

    /// <summary>
    /// Sends a Padding with message id 1028; it differs from the thickness message only in its id.
    /// </summary>
    public static void SendPaddingChanged(IntPtr hWnd, Padding value) {
      var handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Padding)));

      try {
        var wParam = IntPtr.Zero;

        Marshal.StructureToPtr(value, handle, false);

        var result = Win32.SendMessage(hWnd, 1028u, wParam, handle);
      }
      finally {
        Marshal.FreeHGlobal(handle);
      }
    }

    /// <summary>
    /// Message 1030 notifies a selected border color change; the buffer is sized for one BorderColors.
    /// </summary>
    public static void SendSelectedBorderColorChanged(IntPtr hWnd, BorderColors value) {
      var handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BorderColors)));

      try {
        var wParam = IntPtr.Zero;

        Marshal.StructureToPtr(value, handle, false);

        var result = Win32.SendMessage(hWnd, 1030u, wParam, handle);
      }
      finally {
        Marshal.FreeHGlobal(handle);
      }
    }

    /// <summary>
    /// Message id 1029 carries the selected border thickness as a Padding.
    /// </summary>
    public static void SendSelectedBorderThicknessChanged(IntPtr hWnd, Padding value) {
      var handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Padding)));

      try {
        var wParam = IntPtr.Zero;

        Marshal.StructureToPtr(value, handle, false);

        var result = Win32.SendMessage(hWnd, 1029u, wParam, handle);
      }
      finally {
        Marshal.FreeHGlobal(handle);
      }
    }

    #endregion
  }
}
