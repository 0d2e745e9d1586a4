/*
 * Delegate for a window procedure taking handle, message and two parameters; it returns a bool and
 * writes a result through its out parameter.
 */
using System;

namespace System.Native
{
    public delegate bool TryWndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr result);
}
