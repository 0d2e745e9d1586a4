/*
 * Holds a mixer handle, treating zero or -1 as invalid, and closes it with Win32.MixerClose on
 * release when constructed as owning it.
 */
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    internal class SafeMixerHandle
        : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeMixerHandle( IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.MixerClose(this.handle);
        }
    }
}
