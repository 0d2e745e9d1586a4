/*
 * Holds a wave output handle, treating zero or -1 as invalid, and closes it with
 * Win32.WaveOutClose on release when constructed as owning it.
 */
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

namespace System.Native
{
    internal class SafeWaveOutHandle
        : SafeHandleZeroOrMinusOneIsInvalid
    {
     

        public SafeWaveOutHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.WaveOutClose(this.handle);
        }
    }
}
