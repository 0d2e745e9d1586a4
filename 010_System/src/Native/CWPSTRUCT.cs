/*
 * Native record of a window message about to be delivered, passed by reference to a CallWndProc
 * hook.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct CWPSTRUCT
    {
        public IntPtr LParam;
        public IntPtr WParam;
        public uint Message;
        public IntPtr hWnd;
    }
}
