/*
 * Owns a GDI region handle and frees it with DeleteObject on release; zero and minus one count as
 * invalid and are never released.
 */
#region Using Directitves

using System.Native;
using Microsoft.Win32.SafeHandles;

#endregion

namespace System.Native
{
    internal class SafeRegionHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeRegionHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.DeleteObject(handle);
        }
    }
}
