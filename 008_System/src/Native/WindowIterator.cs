/*
 * Exposes the native top-level window enumeration as a pull-style iterator of window handles.
 * EnumWindows runs on a thread-pool thread started by the first MoveNext. Two auto-reset events
 * hand off one handle at a time: MoveNext sets the request event, the callback waits for it,
 * stores the handle and sets the response event, and MoveNext waits for that. Dispose sets a flag
 * and signals both events so neither side stays blocked, and the callback then stops the
 * enumeration. The wait handles are disposed by whichever of Dispose or the worker finishes last.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    internal class WindowIterator : Iterator<IntPtr>
    {
        // Members
        private EnumWindowsProc _EnumWindowsProc;
        /// <summary>
        /// Set by MoveNext to let the callback deliver exactly one more handle.
        /// </summary>
        private AutoResetEvent _RequestWaitHandle;
        /// <summary>
        /// Set by the callback after storing a handle, by the worker when enumeration ends, or by
        /// Dispose.
        /// </summary>
        private AutoResetEvent _ResponseWaitHandle;
        /// <summary>
        /// Set by the worker once EnumWindows returns, whether it ran to the end or was stopped.
        /// </summary>
        private volatile bool _EnumWindowsComplete;
        private volatile bool _Dispose;
        private IntPtr _Current;
        private readonly object _SyncRoot = new object();


        // Constructors
        public WindowIterator()
        {
            // Kept in a field so the delegate passed to native code stays referenced by this
            // object for the whole enumeration.
            _EnumWindowsProc = OnCallback;
        }


        // Methods (Protected)
        protected override bool MoveNext()
        {
            bool moveNext = ((!_Dispose) && (!_EnumWindowsComplete));
            if (moveNext)
            {
                // The events and the worker are created lazily, so an iterator that is never
                // advanced starts no enumeration.
                if (_RequestWaitHandle == null)
                {
                    _RequestWaitHandle = new AutoResetEvent(false);
                    _ResponseWaitHandle = new AutoResetEvent(false);
                    ThreadPool.QueueUserWorkItem(EnumerateThread);
                }
                _Current = IntPtr.Zero;
                _RequestWaitHandle.Set();
                // Woken by the callback with a new handle, by EnumerateThread when enumeration
                // ends, or by Dispose. No window handle is zero, so a zero one means no new
                // window came.
                _ResponseWaitHandle.WaitOne();
                // Fails after Dispose even if a handle was delivered, so no handle is reported
                // once disposal has begun.
                moveNext = ((!_Dispose) && (_Current != IntPtr.Zero));
            }
            return moveNext;
        }
        protected override Iterator<IntPtr> Clone()
        {
            // A clone begins a fresh enumeration from the first window and shares nothing with
            // this one.
            return new WindowIterator();
        }
        protected override void Reset()
        {
            throw new NotSupportedException();
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            bool dispose = false;
            lock (_SyncRoot)
            {
                // The flag is set under the lock so the worker's own check of it under the same
                // lock sees a consistent value.
                _Dispose = true;
                if (_ResponseWaitHandle != null)
                {
                    _ResponseWaitHandle.Set();
                    dispose = true;
                }
                if (_RequestWaitHandle != null)
                {
                    _RequestWaitHandle.Set();
                    dispose = true;
                }
            }
            if (dispose && disposing)
            {
                Application.DoEvents();
            }
            lock (_SyncRoot)
            {
                // If enumeration is still running, the handles are left for the worker, which
                // disposes them once it sees the flag.
                if (_EnumWindowsComplete)
                {
                    DisposeOfWaitHandles();
                }
            }
        }


        // Methods (Private)
        private void DisposeOfWaitHandles()
        {
            if (_RequestWaitHandle != null)
            {
                _RequestWaitHandle.Dispose();
                _RequestWaitHandle = null;
            }
            if (_ResponseWaitHandle != null)
            {
                _ResponseWaitHandle.Dispose();
                _ResponseWaitHandle = null;
            }
        }
        private void EnumerateThread(object state)
        {
            Win32.EnumWindows(_EnumWindowsProc, IntPtr.Zero);
            // The completion flag is set before taking the lock, so a Dispose that later takes the
            // lock and finds it set disposes the handles itself.
            _EnumWindowsComplete = true;
            lock (_SyncRoot)
            {
                if (!_Dispose)
                {
                    _ResponseWaitHandle.Set();
                }
                else
                {
                    DisposeOfWaitHandles();
                }
            }
        }


        // Properties (Protected)
        protected override IntPtr Current
        {
            get
            {
                return _Current;
            }
            set
            {
                _Current = value;
            }
        }


        // Methods (Callbacks)
        private int OnCallback(IntPtr hWnd, IntPtr lParam)
        {
            // Blocks the enumeration thread until MoveNext asks for the next window or Dispose
            // wakes it.
            _RequestWaitHandle.WaitOne();
            if (!_Dispose)
            {
                _Current = hWnd;
                _ResponseWaitHandle.Set();
            }
            // Returning 0 tells EnumWindows to stop, which is how Dispose ends the native loop
            // early.
            return _Dispose ? 0 : 1;
        }
    }
}
