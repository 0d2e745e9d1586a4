/*
 * SafeWaveInHandle wraps a wave-in device handle. Releasing it calls Win32.WaveInClose, and zero
 * or -1 count as invalid handles.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    internal class SafeWaveInHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeWaveInHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.WaveInClose(handle);
        }
    }
}
