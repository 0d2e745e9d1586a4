#define DEBUG
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace System.Native.DirectShow {
    /// <summary>
    /// Wraps the IMediaEventEx interface of the Filter Graph Manager and raises MediaEventReceived
    /// for every event that the graph posts to the hidden notification window.
    ///</summary>
    public class DsMediaEventEx : DsWrapperBase<IMediaEventEx> {
        // Fields
        private const int WM_GRAPHNOTIFY = 0x8001;
        /// <summary>
        /// Handler list is replaced whole under compare-and-swap, so readers always see a complete
        /// delegate without taking a lock.
        /// </summary>
        private EventHandler<EventCodeEventArgs> _MediaEventReceived;
        private System.Windows.Forms.Control _NotifyWindow;

        // Events
        public event EventHandler<EventCodeEventArgs> MediaEventReceived {
            add {
                EventHandler<EventCodeEventArgs> oldHandler = _MediaEventReceived;
                EventHandler<EventCodeEventArgs> prevHandler;
                // Retries until no other thread changed the field between the read and the swap; a
                // lost race just recombines against the newer list.
                do {
                    prevHandler = oldHandler;
                    EventHandler<EventCodeEventArgs> newHandler = (EventHandler<EventCodeEventArgs>)Delegate.Combine(prevHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref _MediaEventReceived, newHandler, prevHandler);
                } while (oldHandler != prevHandler);
            }
            remove {
                EventHandler<EventCodeEventArgs> oldHandler = _MediaEventReceived;
                EventHandler<EventCodeEventArgs> prevHandler;
                do {
                    prevHandler = oldHandler;
                    // Removing a handler that was never added leaves the list unchanged and the
                    // loop ends after one pass.
                    EventHandler<EventCodeEventArgs> newHandler = (EventHandler<EventCodeEventArgs>)Delegate.Remove(prevHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref _MediaEventReceived, newHandler, prevHandler);
                } while (oldHandler != prevHandler);
            }
        }

        // Properties
        public int NotifyFlags {
            get {
                int flags;
                // Reads as 0 both when no interface is attached and when the call fails, so 0
                // cannot tell those apart from real flags.
                return (Value != null) && ((HRESULT)Value.GetNotifyFlags(out flags)).Succeeded ? flags : 0;
            }
            set {
                if (Value != null) {
                    Value.SetNotifyFlags(value);
                }
            }
        }

        // Constructors
        public DsMediaEventEx() {
            // The hidden window is created here, before any graph is attached, so Allocate can
            // register its handle.
            _NotifyWindow = new DsMediaEventEx.HelperForm(this);
        }

        // Methods
        internal override void Allocate(IGraphBuilder value) {
            // The base must attach the interface first; SetNotifyWindow returns E_UNEXPECTED while
            // Value is null.
            base.Allocate(value);
            if (_NotifyWindow != null) {
                // The registration call sits inside Debug.Assert; the DEBUG define at the top of
                // this file keeps it compiled in, and removing that define would skip registration
                // entirely. The reference taken for the instance data is released at once, so the
                // wrapper is not kept alive by it.
                IntPtr unknown = Marshal.GetIUnknownForObject(this);
                Debug.Assert(SetNotifyWindow(_NotifyWindow.Handle, unknown).Succeeded);
                Marshal.Release(unknown);
            }
        }

        /// <summary>
        /// Cancels the Filter Graph Manager's default handling of the specified event, so that the event is passed to the application.
        /// </summary>
        /// <param name="lEvCode">[in] Event code whose default handling is cancelled.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT CancelDefaultHandling(int lEvCode) {
            return Value != null ? (HRESULT)Value.CancelDefaultHandling(lEvCode) : HRESULT.E_UNEXPECTED;
        }

        /// <summary>
        /// Frees the resources associated with the parameters of an event retrieved with GetEvent.
        /// </summary>
        /// <param name="lEvCode">[in] Event code returned by GetEvent.</param>
        /// <param name="lParam1">[in] First event parameter returned by GetEvent.</param>
        /// <param name="lParam2">[in] Second event parameter returned by GetEvent.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2) {
            return Value != null ? (HRESULT)Value.FreeEventParams(lEvCode, lParam1, lParam2) : HRESULT.E_UNEXPECTED;
        }

        /// <summary>
        /// Retrieves the next event from the Filter Graph Manager's event queue.
        /// </summary>
        /// <param name="timeout">[in] Time to wait for an event.</param>
        /// <param name="lEventCode">[out] Receives the event code.</param>
        /// <param name="lParam1">[out] Receives the first event parameter.</param>
        /// <param name="lParam2">[out] Receives the second event parameter.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        /// <remarks>
        /// After a successful call, pass the event code and parameters to FreeEventParams.
        /// </remarks>
        public HRESULT GetEvent(TimeSpan timeout, out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2) {
            // Out values are set first so callers get defined results even when no interface is
            // attached.
            lEventCode = EventCode.SYSTEMBASE;
            lParam1 = IntPtr.Zero;
            lParam2 = IntPtr.Zero;
            // The timeout is truncated to whole milliseconds and cast to int; a span longer than
            // int range overflows.
            return Value != null ? (HRESULT)Value.GetEvent(out lEventCode, out lParam1, out lParam2, (int)timeout.TotalMilliseconds) : HRESULT.E_UNEXPECTED;
        }

        /// <summary>
        /// Retrieves a handle to a manual-reset event that is signaled while the event queue is not empty.
        /// </summary>
        /// <param name="hEvent">[out] Receives a handle to the event.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT GetEventHandle(out IntPtr hEvent) {
            hEvent = default(IntPtr);
            return Value != null ? (HRESULT)Value.GetEventHandle(out hEvent) : HRESULT.E_UNEXPECTED;
        }

        public void OnCheckNotify(ref Message m) {
            if (m.Msg == WM_GRAPHNOTIFY) {
                try {
                    // LParam carries the instance data passed to SetNotifyWindow; zero means no
                    // registration, so the message is ignored.
                    if (m.LParam != IntPtr.Zero) {
                        DsMediaEventEx graph = Marshal.GetObjectForIUnknown(m.LParam) as DsMediaEventEx;
                        if (graph != null) {
                            // The resolved object is only used as a check; the queue drained is
                            // always this instance's own.
                            ProcessGraphMessage();
                        }
                    }
                }
                catch {
                }
            }
        }

        protected virtual void OnMediaEventReceived(EventCodeEventArgs e) {
            // Copied to a local so a concurrent remove cannot null the field between the check and
            // the call.
            EventHandler<EventCodeEventArgs> handler = _MediaEventReceived;
            if (handler != null) {
                handler(this, e);
            }
        }

        protected virtual void ProcessGraphMessage() {
            if (Value != null) {
                IntPtr param1;
                IntPtr param2;
                EventCode evCode;
                // Drains every queued event in one message; the loop ends when GetEvent fails,
                // such as on a 20 ms timeout with an empty queue.
                while (GetEvent(TimeSpan.FromMilliseconds(20), out evCode, out param1, out param2).Succeeded) {
                    // Parameters are freed before subscribers run, so handlers receive only the
                    // event code and never the raw parameters.
                    FreeEventParams(evCode, param1, param2);
                    OnMediaEventReceived(new EventCodeEventArgs(evCode));
                }
            }
        }

        internal override void Release() {
            // The window is unregistered while the interface is still attached; after base.Release
            // the call would only return E_UNEXPECTED.
            ReleaseNotifyWindow();
            base.Release();
        }

        public HRESULT ReleaseNotifyWindow() {
            return SetNotifyWindow(IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        ///  Restores default handling of an event previously disabled with CancelDefaultHandling.
        /// </summary>
        /// <param name="lEvCode"></param>
        public HRESULT RestoreDefaultHandling(int lEvCode) {
            return Value != null ? (HRESULT)Value.RestoreDefaultHandling(lEvCode) : HRESULT.E_UNEXPECTED;
        }
                
        public HRESULT SetNotifyWindow(IntPtr hwnd, IntPtr lInstanceData) {
            return Value != null ? (HRESULT)Value.SetNotifyWindow(hwnd, WM_GRAPHNOTIFY, lInstanceData) : HRESULT.E_UNEXPECTED;
        }
        
        /// <summary>
        /// Waits until the graph finishes playback or the timeout elapses.
        /// </summary>
        /// <param name="timeout">[in] Time to wait.</param>
        /// <param name="pEvCode">[out] Receives the event code that ended the wait.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT WaitForCompletion(TimeSpan timeout, out int pEvCode) {
            pEvCode = 0;
            return Value != null ? (HRESULT)Value.WaitForCompletion((int)timeout.TotalMilliseconds, out pEvCode) : HRESULT.E_UNEXPECTED;
        }

        // Nested Types
        [ComVisible(false)]
        protected class HelperForm : Form {
            // Fields
            private bool _IsDisposing;
            /// <summary>
            /// A weak reference lets the wrapper be collected even though its own form holds it.
            /// </summary>
            private WeakReference _Owner;

            // Constructors
            public HelperForm(DsMediaEventEx owner) {
                _Owner = new WeakReference(owner);
            }

            // Methods
            protected override void WndProc(ref Message m) {
                DsMediaEventEx _owner = _Owner.Target as DsMediaEventEx;
                if (_owner != null) {
                    _owner.OnCheckNotify(ref m);
                }
                else if (!_IsDisposing) {
                    _IsDisposing = true;
                    Dispose();
                }
                base.WndProc(ref m);
            }
        }
    }
}
