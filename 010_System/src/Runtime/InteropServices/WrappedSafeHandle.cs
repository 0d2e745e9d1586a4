/*
 * SafeHandle that wraps another SafeHandle so that callbacks run around its release. Its own
 * handle value stays IntPtr.Zero, so validity comes from the wrapped handle. Release runs the pre
 * action, disposes the wrapped handle, then runs the post action, clearing each field so a repeat
 * call does nothing and still returns true.
 */
namespace System.Runtime.InteropServices
{
    using System;

    internal class WrappedSafeHandle : SafeHandle
    {
        private Action _PostReleaseAction;

        private Action _PreReleaseAction;

        private SafeHandle _OrigHandle;

        public override bool IsInvalid
        {
            get { return this._OrigHandle.IsInvalid; }
        }

        /// <summary>
        /// With ownsHandle true, the runtime calls ReleaseHandle on dispose or finalization, but
        /// only while IsInvalid is false, that is, while the wrapped handle is valid.
        /// </summary>
        public WrappedSafeHandle(SafeHandle origHandle, Action preReleaseAction, Action postReleaseAction)
            : base(IntPtr.Zero, true)
        {
            this._OrigHandle = origHandle;
            this._PreReleaseAction = preReleaseAction;
            this._PostReleaseAction = postReleaseAction;
        }

        protected override bool ReleaseHandle()
        {
            if (this._OrigHandle != null)
            {
                if (this._PreReleaseAction != null)
                {
                    this._PreReleaseAction.Invoke();
                    this._PreReleaseAction = null;
                }

                this._OrigHandle.Dispose();
                this._OrigHandle = null;

                if (this._PostReleaseAction != null)
                {
                    this._PostReleaseAction.Invoke();
                    this._PostReleaseAction = null;
                }
            }

            return true;
        }
    }
}
