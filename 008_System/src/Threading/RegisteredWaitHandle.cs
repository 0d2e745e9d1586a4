/*
 * Waits in a loop on a watched handle and, each time the wait ends while still registered, queues
 * the stored callback on the thread pool. Unregister sets the shared _Unregistered flag first and
 * then signals a private cancel event, which is the second handle in the wait, so the loop wakes,
 * queues nothing and stops. In run-once mode the loop ends after its first wake-up.
 * _CallsInProcess counts callbacks that are queued but not yet finished, and the final handle
 * given to Unregister is signalled by whichever side sees that count at zero: the end of Wait or
 * the last DoCallBack to finish.
 */
using System.Native;
using System.Runtime.InteropServices;

namespace System.Threading
{
  [ComVisible(true)]
  public sealed class RegisteredWaitHandle : MarshalByRefObject
    {

        private WaitHandle _WaitObject;

        private WaitOrTimerCallback _Callback;

        private Object _State;

        private WaitHandle _FinalEvent;

        private ManualResetEvent _CancelEvent;

        private TimeSpan _Timeout;

        /// <summary>
        /// Raised before each callback is queued and lowered by DoCallBack after the callback
        /// returns.
        /// </summary>
        private int _CallsInProcess;

        private bool _ExecuteOnlyOnce;

        /// <summary>
        /// Holds 0 while registered and 1 after Unregister or the end of Wait has set it; it is
        /// only changed through Interlocked.CompareExchange from 0, so only the first change takes
        /// effect.
        /// </summary>
        private int _Unregistered;

        internal RegisteredWaitHandle(WaitHandle waitObject, WaitOrTimerCallback callback, 
            Object state, TimeSpan timeout, bool executeOnlyOnce)
        {
            _WaitObject = waitObject;
            _Callback = callback;
            _State = state;
            _Timeout = timeout;
            _ExecuteOnlyOnce = executeOnlyOnce;
            _CancelEvent = new ManualResetEvent(false);
        }

        internal void Wait(object state)
        {
            try
            {
                WaitHandle[] handles = new WaitHandle[2] { _WaitObject, _CancelEvent };
                bool success;

                do
                {
                    // The wait returns for the watched handle (index 0), for the cancel event
                    // (index 1) or when the timeout runs out; DoCallBack's timed-out argument is
                    // true only when this result equals 258.
                    int r = WaitHandleCF.WaitAny(handles, _Timeout, false);

                    // Checked after waking, so a wake-up caused by Unregister, which sets the flag
                    // before it signals the cancel event, queues no callback.
                    if (_Unregistered == 0)
                    {
                        // Counted before the callback is queued, so DoCallBack's decrement cannot
                        // bring the count to zero while this call is still pending.
                        Interlocked.Increment(ref _CallsInProcess);
                        ThreadPool.QueueUserWorkItem(DoCallBack, r == 258);
                    }

                    success = (_Unregistered == 0 && !_ExecuteOnlyOnce);
                }

                while (success);
            }
            catch
            {
                // If something goes wrong(like the wait handle is closed), finish quietly.
            }

            // Ending the loop also marks the handle unregistered; the final event is signalled
            // here when one was given and no callback is still running.
            Interlocked.CompareExchange(ref _Unregistered, 1, 0);
            if (_CallsInProcess == 0 && _FinalEvent != null)
            {
              Win32.SetEvent(_FinalEvent.Handle);
            }
        }

        private void DoCallBack(object timedOut)
        {
            if (_Callback != null)
            {
                try
                {
                    _Callback(_State, (bool)timedOut);
                }
                catch { }
            }

            // Only the callback whose decrement reaches zero after unregistration signals the
            // final handle; while callbacks are still running at the end of Wait, this is where
            // the signal comes from.
            if (Interlocked.Decrement(ref _CallsInProcess) == 0 
                && _Unregistered == 1 && _FinalEvent != null)
			{
              Win32.SetEvent(_FinalEvent.Handle);
			}
        }
        
        [ComVisible(true)]
        public bool Unregister(WaitHandle waitObject)
        {
            bool success;

            // Only the first call succeeds; any later call returns false and leaves _FinalEvent as
            // the first call set it.
            if (Interlocked.CompareExchange(ref _Unregistered, 1, 0) == 0)
            {
                _FinalEvent = waitObject;
                _CancelEvent.Set();
                success = true;
            }
            else
            {
                success = false;
            }

            return success;
        }
    }
}
