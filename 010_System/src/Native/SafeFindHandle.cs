#region Using Directitves

using System.Security;
using System.Native;
using Microsoft.Win32.SafeHandles;

#endregion

namespace System.Native
{
    /// <summary>
    /// Safe search handle for a enumeration in a directory.
    /// </summary>
    internal sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeFindHandle(IntPtr intPtr, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(intPtr);
        }

        protected override bool ReleaseHandle()
        {
            // A search handle must be released with FindClose; CloseHandle does not close it.
            return Win32.FindClose(handle);
        }
    }
}
