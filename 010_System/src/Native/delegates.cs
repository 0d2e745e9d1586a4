/*
 * Thread start callback type taking one pointer argument and returning an unsigned exit code.
 */
using System;

namespace System.Native
{
    public delegate uint PTHREAD_START_ROUTINE(IntPtr lpThreadParameter);
}
