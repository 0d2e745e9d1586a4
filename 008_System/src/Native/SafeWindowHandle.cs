namespace System.Native
{
    using Microsoft.Win32.SafeHandles;
    using System;
    using System.Threading;

    /// <summary>
    /// Destroys the wrapped native window on release. The thread that wraps the handle is taken as
    /// the window's owner, and release takes a different path on any other thread.
    /// </summary>
    internal class SafeWindowHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        // Members
        private int _ThreadId;


        // Constructors
        public SafeWindowHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
            // Wrap the handle on the thread that created the window. Otherwise release from that
            // thread takes the messaging path instead of DestroyWindow.
            _ThreadId = Thread.CurrentThread.ManagedThreadId;
        }


        // Methods (Protected)
        protected override bool ReleaseHandle()
        {
            // DestoryWindow must be called on the same thread that was used to CreateWindow
            if (Thread.CurrentThread.ManagedThreadId != _ThreadId)
            {
                // Ask nicely from another thread
                // must use SendNotifyMessage (for WM_DESTROY and WM_NCDESTROY) so that releasing this SafeHandle
                // does not prevent the owning thread from processing these events.
                // If not using SafeHandle/DisposeOf but instead was to call DestoryWindow at any time
                // from a thread other than the owning thread, there was never any requirement for this
                // level of complexity and one would just call System.Windows.Forms.Control.Invoke(DestroyWindow)
                Win32.SendNotifyMessage(handle, WM.DESTROY, null, null);
                Win32.SendNotifyMessage(handle, WM.NCDESTROY, null, null);
            }
            else
            {
                // Already running on the owner thread so we can just call DestoryWindow directly to destroy the natvie window
                if (!Win32.DestroyWindow(handle))
                {
                    // Nothing specific can be done in reponse to error, such as messages failed to deliver.
                    // Messages return FALSE error only under two circumstances:
                    // 1) If it was actually valid but denied access to the desktop (threads residing in different desktops)
                    // NativeWindow.DestoryHandle only calls DestroyWindow from the same thread so there is no such issue.
                    // 2) Messages return FALSE when invalid handles are passed to them (usually destroyed windows).
                    // Since there is no guarentee this will ever happen, nor is this a real error condition, so best just to retry that route again.
                    Win32.PostMessage(handle, WM.CLOSE, 0, 0);
                }
            }
            // Always reports success, even when release only sent or posted messages. A failed
            // DestroyWindow therefore never surfaces as a failed release.
            return true;
        }
    }
}
