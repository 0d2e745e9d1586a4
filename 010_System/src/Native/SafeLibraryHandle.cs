/*
 * Wraps a native handle so the runtime passes it to Win32.FreeLibrary_ when released, with zero
 * and minus one counted as invalid handles.
 */
#pragma warning disable 649

namespace System.Native
{
    using System;
    using System.Security;
    using System.Runtime.ConstrainedExecution;
    using Microsoft.Win32.SafeHandles;

    #region SafeLibraryHandle Class
    internal sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Constructor
        /// <summary>
        /// With ownsHandle false, the base class never calls ReleaseHandle for this handle.
        /// </summary>
        public SafeLibraryHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
        #endregion
        #region ReleaseHandle
        protected override bool ReleaseHandle()
        {
            return Win32.FreeLibrary_(handle);
        }
        #endregion
    }
    #endregion
}
