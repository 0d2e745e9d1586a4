using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    /// <summary>
    /// Iterates over all top level windows.
    /// </summary>
    internal class WindowIterator : Iterator<IntPtr>
    {
        #region Constructor
        public WindowIterator()
        {
            // Kept in a field so the delegate stays alive while native EnumWindows calls back into
            // it.
            m_EnumWindowsProc = new EnumWindowsProc(OnCallback);
        }
        #endregion

        #region Iterator Implementation
        /// <summary>
        /// The first call starts EnumWindows on a pool thread. Each call then releases the callback
        /// for one window and blocks until it posts a handle or enumeration finishes.
        /// </summary>
        protected override bool MoveNext()
        {
            if (!m_Dispose && !m_EnumWindowsComplete)
            {
                if (m_RequestWaitHandle == null)
                {
                    m_RequestWaitHandle = new AutoResetEvent(false);
                    m_ResponseWaitHandle = new AutoResetEvent(false);

                    ThreadPool.QueueUserWorkItem(new WaitCallback(EnumerateThread));
                }

                m_Current = IntPtr.Zero;
                m_RequestWaitHandle.Set();
                m_ResponseWaitHandle.WaitOne();

                // Returns false once the iterator has been disposed, or when enumeration ended
                // without a new window (no window handle is zero).
                return !m_Dispose && m_Current != IntPtr.Zero;
            }

            return false;
        }

        /// <summary>
        /// A clone starts a fresh enumeration from the first window.
        /// </summary>
        protected override Iterator<IntPtr> Clone()
        {
            return new WindowIterator();
        }

        protected override void Reset()
        {
            throw new NotSupportedException();
        }

        private void DisposeOfWaitHandles()
        {
            if (m_RequestWaitHandle != null)
            {
                m_RequestWaitHandle.Dispose();
                m_RequestWaitHandle = null;
            }

            if (m_ResponseWaitHandle != null)
            {
                m_ResponseWaitHandle.Dispose();
                m_ResponseWaitHandle = null;
            }
        }
        #endregion

        #region Fields
        #region Enumerate Thread
        private void EnumerateThread(object state)
        {
            Win32.EnumWindows(m_EnumWindowsProc, IntPtr.Zero);

            // Later MoveNext calls return false once this is set.
            m_EnumWindowsComplete = true;

            // After Dispose the events are released here, as no callback can run any more.
            lock (m_SyncRoot)
            {
                if (!m_Dispose) m_ResponseWaitHandle.Set();
                else DisposeOfWaitHandles();
            }
        }
        #endregion

        #region Callback
        private bool OnCallback(IntPtr hWnd, IntPtr lParam)
        {
            // Holds the native enumeration until the consumer asks for the next window, so only
            // one window is produced per MoveNext.
            m_RequestWaitHandle.WaitOne();

            if (!m_Dispose)
            {
                m_Current = hWnd;

                m_ResponseWaitHandle.Set();
            }

            // Returning false makes EnumWindows stop early after disposal.
            return !m_Dispose;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            bool invokableThreadNotified = false;

            lock (m_SyncRoot)
            {
                m_Dispose = true; // We must set this before we set-event, otherwise others threads will continue.

                // Both events are signalled so neither the consumer nor the enumeration thread
                // stays blocked.
                if (m_ResponseWaitHandle != null)
                {
                    m_ResponseWaitHandle.Set();
                    invokableThreadNotified = true;
                }

                if (m_RequestWaitHandle != null)
                {
                    m_RequestWaitHandle.Set();
                    invokableThreadNotified = true;
                }
            }

            if (invokableThreadNotified && disposing)
            {                
                Application.DoEvents();
            }

            // While the enumeration thread still runs it uses the events, and it releases them
            // itself when EnumWindows returns.
            lock (m_SyncRoot)
            {
                if (m_EnumWindowsComplete) DisposeOfWaitHandles();
            }
        }
        #endregion

        private EnumWindowsProc m_EnumWindowsProc;

        private AutoResetEvent m_RequestWaitHandle;
        private AutoResetEvent m_ResponseWaitHandle;

        private volatile bool m_EnumWindowsComplete;

        private volatile bool m_Dispose;

        private readonly object m_SyncRoot = new object();

        #endregion

        private IntPtr m_Current;
        protected override IntPtr Current { get { return m_Current; } set { m_Current = value; } }
    }
}
