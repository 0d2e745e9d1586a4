/*
 * Hook callback signature that receives a message record by reference before delivery.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public delegate IntPtr CallWndProc(HC code, IntPtr wParam, ref CWPSTRUCT lParam);
}
