/*
 * Native record of a processed window message and its result, read by a CallWndRetProc hook
 * through a ref parameter.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct CWPRETSTRUCT
    {
        public IntPtr Result;
        public IntPtr LParam;
        public IntPtr WParam;
        public uint Message;
        public IntPtr hWnd;
    }
}
