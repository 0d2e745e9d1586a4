using System;
using System.Runtime.InteropServices;

namespace System.Runtime.InteropServices
{
    /// <summary>
    /// Used for wrapped marshalling of adhoc structures
    /// </summary>
    /// <remarks>
    /// Silmilar to <see cref="SafeHandleWrapper"/>; used when we can't simply pass the inner
    /// safe handle becuase we get an InvalidCastException as we attempt to unwrap (unmarshal) it later.
    /// If made this work on both Desktop and CF, though. Related: <see cref="Native.Win32.CancelIoEx" />.
    /// </remarks>
    class WrappedSafeHandle
        : SafeHandle
    {
        private SafeHandle _OrigHandle;
        private Action _PostReleaseAction;
        private Action _PreReleaseAction;

        /// <summary>
        /// Validity is taken from the wrapped handle; the base handle value is never used.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {              
                // Throws once release has set _OrigHandle to null.
                return _OrigHandle.IsInvalid;
            }
        }

        public WrappedSafeHandle(SafeHandle origHandle, Action preReleaseAction, Action postReleaseAction)
            : base(IntPtr.Zero, true) //arguments are meaningless since we dont override dispose at this level
        {
            _OrigHandle = origHandle;
            _PreReleaseAction = preReleaseAction;
            _PostReleaseAction = postReleaseAction;
        }

        /// <summary>
        /// Runs the pre-action, disposes the inner handle, then runs the post-action. Each action
        /// runs at most once.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            if (_OrigHandle != null)
            {
                if (_PreReleaseAction != null)
                {
                    _PreReleaseAction();
                    _PreReleaseAction = null;
                }
                _OrigHandle.Dispose();
                _OrigHandle = null;
                if (_PostReleaseAction != null)
                {
                    _PostReleaseAction();
                    _PostReleaseAction = null;
                }
            }

            return true;
        }
    }
}
