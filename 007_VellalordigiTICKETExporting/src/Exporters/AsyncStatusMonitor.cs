/*
 * Signals the one-time completion of an asynchronous operation. The first call to Completed, made
 * directly or through the Result setter, raises ProcessCompleted with the result and error, and
 * later calls are ignored. A finalizer reports an error if completion never happened.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    public class AsyncStatusMonitor<TResult>
    {
        private readonly object _CompletedLock = new object();
        /// <summary>
        /// Set on the first Completed call and never cleared, so ProcessCompleted fires at most
        /// once per instance.
        /// </summary>
        private bool _CompletedCalled;
        private TResult _Result;


        public AsyncStatusMonitor(TResult result)
        {
            // Going through the setter completes the monitor here, before any handler can
            // subscribe, so the event is never raised for an instance built this way.
            Result = result;
        }

        internal event EventHandler<ResultEventArgs<TResult>> ProcessCompleted;

        public AsyncStatusMonitor()
        {
        }

        internal object AsyncState { get; set; }

        #region Result

        public TResult Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                Completed(_Result, null);
            }
        }

        #endregion

        public void Completed(TResult result, Exception error)
        {
            lock (_CompletedLock)
            {
                if (!_CompletedCalled)
                {
                    _CompletedCalled = true;
                    EventHandler<ResultEventArgs<TResult>> handler = ProcessCompleted;
                    if (handler != null)
                    {
                        handler(this, new ResultEventArgs<TResult>(result, error));
                    }
                }
            }
        }

        ~AsyncStatusMonitor()
        {
            // Reports abandonment as an ObjectDisposedException with a default result to any
            // handlers still attached.
            if (!_CompletedCalled)
            {
                Completed(default(TResult),
                          new ObjectDisposedException(GetType().FriendlyName(), "Completed was not called"));
            }
        }
    }

    public class AsyncStatusMonitor : AsyncStatusMonitor<bool>
    {
        public AsyncStatusMonitor()
        {
        }
    }
}
