/*
 * Hook callback signature that receives the message record and its result after processing.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public delegate IntPtr CallWndRetProc(HC code, IntPtr wParam, ref CWPRETSTRUCT lParam);
}
