#region Using Directives

using System.Native;

#endregion

namespace System.Runtime.InteropServices
{
    internal static class SafeHandleExtends
    {
        /// <summary>
        /// Make a SafeNoCleanupNecessaryHandle handle delta by the value parameter.
        /// </summary>
        /// <param name="handle">Handle to be resized.</param>
        /// <param name="value">Amount of bytes to add to the current handle</param>
        /// <returns>New handle with the same value added by <paramref name="value"/>.</returns>
        public static SafeHandle Add(this SafeHandle handle, int value)
        {
            // DangerousGetHandle takes no reference, so the original handle must outlive the
            // returned offset handle and must not be released while it is used.
            return new SafeNoCleanupNecessaryHandle(Win32.Add(handle.DangerousGetHandle(), value));
        }
    }
}
