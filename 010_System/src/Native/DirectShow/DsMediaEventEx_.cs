/*
 * Passes filter graph event notifications to .NET subscribers through a hidden helper window. The
 * constructor creates a HelperForm that holds only a weak reference to this wrapper. Allocate
 * registers that window's handle with the COM object, together with this wrapper's IUnknown as
 * instance data. The window procedure forwards each message to OnCheckNotify, which uses
 * ProcessGraphMessage to drain the event queue and raise MediaEventReceived once per event.
 * Release unregisters the window before the base release, and each HRESULT method returns
 * E_UNEXPECTED while no COM object is held.
 */
using System;
using System.Native.DirectShow;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    /// <summary>Represents the IMediaEventEx_ that wraps COM object and perfoms semantic validation.</summary>
    public class DsMediaEventEx_
        : DsWrapperBase_<IMediaEventEx_>
    {
        /// <summary>
        /// This is WM_APP + 1. SetNotifyWindow registers it and OnCheckNotify matches it, so both
        /// places must use the same value.
        /// </summary>
        private const int WM_GRAPHNOTIFY = 0x8001;

        /// <summary>
        /// This backing delegate is replaced as a whole, never edited in place, so a reader that
        /// copies it always sees a consistent invocation list.
        /// </summary>
        private EventHandler<EventCodeEventArgs_> _MediaEventReceived;
        private Control _NotifyWindow;

        public event EventHandler<EventCodeEventArgs_> MediaEventReceived
        {
            add
            {
                // This is a lock-free add: it builds the combined delegate and stores it only if
                // the field still holds the value it started from. Otherwise it retries with the
                // value another thread stored, so two concurrent adds cannot lose a handler.
                EventHandler<EventCodeEventArgs_> prev = _MediaEventReceived;
                EventHandler<EventCodeEventArgs_> comparand;
                do
                {
                    comparand = prev;
                    EventHandler<EventCodeEventArgs_> value3 = (EventHandler<EventCodeEventArgs_>)Delegate.Combine(comparand, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _MediaEventReceived, value3, comparand);
                }
                while (prev != comparand);
            }
            remove
            {
                EventHandler<EventCodeEventArgs_> prev = _MediaEventReceived;
                EventHandler<EventCodeEventArgs_> comparand;
                do
                {
                    comparand = prev;
                    // When the last handler is removed, Delegate.Remove returns null, so the field
                    // goes back to null and OnMediaEventReceived skips the call.
                    EventHandler<EventCodeEventArgs_> value3 = (EventHandler<EventCodeEventArgs_>)Delegate.Remove(comparand, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref _MediaEventReceived, value3, comparand);
                }
                while (prev != comparand);
            }
        }
        public Int32 NotifyFlags
        {
            // Returns 0 both when no object is held and when the call fails with a negative
            // HRESULT, so 0 cannot be told apart from real zero flags.
            get { Int32 result; return this.Value != null && Value.GetNotifyFlags(out result) >= 0 ? result : 0; }
            set { if (this.Value != null) Value.SetNotifyFlags(value); }
        }

        public DsMediaEventEx_()
        {
            // The window holds only a weak reference, so it does not keep this wrapper alive.
            this._NotifyWindow = new HelperForm(this);
        }

        internal override void Allocate(IGraphBuilder_ value)
        {
            // SetNotifyWindow returns E_UNEXPECTED while Value is null, which is why the base
            // allocation comes first.
            base.Allocate(value);
            if (_NotifyWindow != null)
            {
                // Touching Handle creates the window here if it does not exist yet. The IUnknown
                // of this wrapper comes back as lParam of each notification; the reference taken
                // to obtain it is released at once so the wrapper is not kept alive by it.
                IntPtr unknown = Marshal.GetIUnknownForObject(this);
                HRESULT hr = SetNotifyWindow(_NotifyWindow.Handle, unknown);
                Marshal.Release(unknown);
                // The check runs only in debug builds; a release build ignores a failed
                // registration.
                System.Diagnostics.Debug.Assert(hr.Succeeded);
            }
        }
        public HRESULT CancelDefaultHandling(Int32 lEvCode)
        { return Value != null ? (HRESULT)Value.CancelDefaultHandling(lEvCode) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT FreeEventParams(EventCode lEvCode, Int32 lParam1, Int32 lParam2)
        { return Value != null ? (HRESULT)Value.FreeEventParams(lEvCode, lParam1, lParam2) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT GetEvent(TimeSpan timeout, out EventCode lEventCode, out Int32 lParam1, out Int32 lParam2)
        {
            // The out values are preset so callers get defined values when no object is held. The
            // timeout is truncated to whole milliseconds, so 1.9 ms is sent as 1.
            lEventCode = EventCode.SYSTEMBASE;
            lParam1 = 0;
            lParam2 = 0;
            return this.Value != null ? (HRESULT)Value.GetEvent(out lEventCode, out lParam1, out lParam2, (Int32)timeout.TotalMilliseconds) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public HRESULT GetEventHandle(out IntPtr hEvent)
        {
            hEvent = default(IntPtr);
            return this.Value != null ? (HRESULT)Value.GetEventHandle(out hEvent) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public void OnCheckNotify(ref Message m)
        {
            // Any other message is left untouched here; HelperForm passes it on to the base window
            // procedure.
            if (m.Msg == WM_GRAPHNOTIFY)
            {
                try
                {
                    if (m.LParam != IntPtr.Zero)
                    {
                        // lParam carries the instance data registered in Allocate. Any exception,
                        // such as a failed cast or one thrown by an event subscriber during
                        // processing, is swallowed by the empty catch below.
                        DsMediaEventEx_ owner = (DsMediaEventEx_)Marshal.GetObjectForIUnknown(m.LParam);
                        if (owner != null)
                        {
                            ProcessGraphMessage();
                        }
                    }
                }
                catch
                {
                }
            }
        }
        protected virtual void OnMediaEventReceived(EventCodeEventArgs_ e)
        { EventHandler<EventCodeEventArgs_> handler = _MediaEventReceived; if (handler != null) { handler(this, e); } }
        protected virtual void ProcessGraphMessage()
        {
            if (this.Value != null)
            {
                Int32 lParam1;
                Int32 lParam2;
                EventCode lEventCode;
                // The loop drains every queued event and stops at the first failing GetEvent, for
                // example when the queue is empty after waiting up to 20 ms.
                while (GetEvent(TimeSpan.FromMilliseconds(20), out lEventCode, out lParam1, out lParam2).Succeeded)
                {
                    // Parameters are freed before the event is raised, so subscribers receive only
                    // the event code.
                    FreeEventParams(lEventCode, lParam1, lParam2);
                    OnMediaEventReceived(new EventCodeEventArgs_(lEventCode));
                }
            }
        }
        internal override void Release()
        { ReleaseNotifyWindow(); base.Release(); }
        public HRESULT ReleaseNotifyWindow()
        { return SetNotifyWindow(IntPtr.Zero, IntPtr.Zero); }
        public HRESULT RestoreDefaultHandling(Int32 lEvCode)
        { return this.Value != null ? (HRESULT)Value.RestoreDefaultHandling(lEvCode) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT SetNotifyWindow(IntPtr hwnd, IntPtr lInstanceData)
        { return this.Value != null ? (HRESULT)Value.SetNotifyWindow(hwnd, WM_GRAPHNOTIFY, lInstanceData) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT WaitForCompletion(TimeSpan timeout, out Int32 pEvCode)
        {
            pEvCode = 0;
            return this.Value != null ? (HRESULT)Value.WaitForCompletion((Int32)timeout.TotalMilliseconds, out pEvCode) : (HRESULT)HRESULT.E_UNEXPECTED;
        }


        #region HelperForm Class

        /// <summary>Represents the helper form to handle WndProc calls.</summary>
        [ComVisible(false)]
        protected class HelperForm
            : Form
        {
            /// <summary>
            /// Makes sure the form disposes itself only once, even though later messages still
            /// arrive.
            /// </summary>
            private Boolean _IsDisposing;
            private WeakReference _Owner;

            public HelperForm(DsMediaEventEx_ owner)
            {
                _Owner = new WeakReference(owner);
            }

            protected override void WndProc(ref Message m)
            {
                // Target becomes null after the wrapper has been collected. On the next message
                // the form then disposes itself, and base.WndProc still runs for every message.
                DsMediaEventEx_ owner = _Owner.Target as DsMediaEventEx_;
                if (owner != null)
                {
                    owner.OnCheckNotify(ref m);
                }
                else if(!_IsDisposing)
                {
                    _IsDisposing = true;
                    base.Dispose();
                }
                base.WndProc(ref m);
            }
        }

        #endregion
    }
}
