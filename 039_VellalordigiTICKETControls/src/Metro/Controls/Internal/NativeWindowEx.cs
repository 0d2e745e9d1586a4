/*
 * Subclasses a native window so that every message it receives passes through a MessageRouter,
 * which is built with the base window procedure as its target. Disposing drops the router, after
 * which messages go straight to the base procedure, and releases the handle so the window's own
 * procedure is restored.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    using System;
    using System.ComponentModel;
    using System.Native;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;

    internal class NativeWindowEx : NativeWindow, IDisposable
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
        public Boolean IsDisposed { get=>isDisposed; private set {
                isDisposed = value; }
            }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Boolean Disposing {get=>isDisposing; private set { isDisposing = value; }
        }

        #region Properties

        public MessageRouter MessageRouter
        {
            get { return _MessageRouter; }
        }
        #endregion

        #region Fields
        private MessageRouter _MessageRouter;
        private bool isDisposed;
        private bool isDisposing;
        #endregion

        #region Initialization
        public NativeWindowEx()
        {
            // The router is given base.WndProc, the default handling the routed messages end in.
            _MessageRouter = new MessageRouter(base.WndProc);
        }

        public NativeWindowEx(IntPtr hWnd)
            : this()
        {
            // Attaching the handle sends the existing window's messages through WndProc below.
            AssignHandle(hWnd);
        }
        #endregion

        #region Methods
        #region Implementation of IDispose
        public void Dispose()
        {
            Disposing=true;
            Dispose(true);
            IsDisposed=true;
            Disposing=false;
            GC.SuppressFinalize(this);
        }
        #endregion

        public IntPtr SendMessage(UInt32 msg, IntPtr wParam, IntPtr lParam)
        {
            return Win32.SendMessage(Handle, msg, wParam, lParam);
        }

        /// <summary>
        /// Once Dispose has cleared the router, messages get default handling only.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (_MessageRouter != null)
                _MessageRouter.RouteMessage(ref m);
            else
                base.WndProc(ref m);
        }
        #endregion
        /// <summary>
        /// Runs the same sequence as Dispose, passing false so the router is not disposed.
        /// </summary>
        ~NativeWindowEx()
        {
            Disposing = true;
            Dispose(false);
            IsDisposed = true;
            Disposing = false;
        }

        /// <summary>
        /// The router is swapped out atomically and disposed only on an explicit Dispose; the
        /// handle is released on both paths whenever one is attached.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
                using (Interlocked.Exchange(ref _MessageRouter, null))
            {}
            if (Handle != IntPtr.Zero)
            {
                ReleaseHandle();
            }
        }
    }
}
