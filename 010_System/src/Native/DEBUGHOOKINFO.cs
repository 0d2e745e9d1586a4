/*
 * Describes a hook call reported to a debug hook: two thread fields, plus that call's code, wParam
 * and lParam.
 */
using System.Native;
namespace System.Native
{
    public struct DEBUGHOOKINFO
    {
        public int Thread;
        public int ThreadInstaller;
        public IntPtr lParam;
        public IntPtr wParam;
        public int code;
    }
}
