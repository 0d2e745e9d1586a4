/*
 * A callback that takes an MSGF code, a native-sized wParam and a Message by reference, and
 * returns an nint.
 */
namespace System.Native {
  using System.Runtime;
  using System.Windows.Forms;

  public delegate nint SysMsgProc(MSGF nCode, nint wParam, ref Message lParam);
}
