/*
 * Runs actions and functions either directly or through the subclass's Invoke overloads, depending
 * on InvokeRequired. Exceptions are passed to ExceptionHandler instead of reaching the caller. An
 * asynchronous call whose wait exceeds 100 ms is deferred: a one-shot SafeTimer carries the action
 * in an InvokeDispatcherInfo and is held in _WaitingCollection. When the timer fires,
 * OnWaitCompleted removes it and reruns AsyncInvoke with zero wait. Disposing the info then
 * disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
    internal abstract class Dispatcher : IDispatcher
    {
        /// <summary>
        /// When true, calls go through the protected Invoke overloads that subclasses supply;
        /// otherwise the delegate runs on the calling thread.
        /// </summary>
        public abstract Boolean InvokeRequired { get; }

        protected Dispatcher()
        {
            _WaitingCollection = new List<SafeTimer>();
            _TimeoutCollection = new List<SafeTimer>();
        }

        protected abstract TOut Invoke<TOut>(Func<TOut> function);
        protected abstract void Invoke(Action action);

        void IAsynchronousInvoke.Invoke(Action action)
        {
            // A zero wait never exceeds _MinimumWait, so the action runs at once.
            AsyncInvoke(action, TimeSpan.Zero, _Infinite);
        }
        void IAsynchronousInvoke.Invoke(Action action, TimeSpan wait, TimeSpan timeout)
        {
            AsyncInvoke(action, wait, timeout);
        }
        void IAsynchronousInvoke.Invoke<T>(Action<T> action, T value)
        {
            AsyncInvoke(() => action(value), TimeSpan.Zero, _Infinite);
        }
        void IAsynchronousInvoke.Invoke<T>(Action<T> action, T value, TimeSpan wait, TimeSpan timeout)
        {
            AsyncInvoke(() => action(value), wait, timeout);
        }

        Object ISynchronousInvoke.Invoke(Delegate method, params Object[] args)
        {
            // DynamicInvoke wraps a target's exception in a TargetInvocationException, which
            // SyncInvoke hands to ExceptionHandler, and the caller then gets null.
            return SyncInvoke(() => method.DynamicInvoke(args));
        }
        TOut ISynchronousInvoke.Invoke<TOut>(Func<TOut> function)
        {
            return SyncInvoke(function);
        }
        TOut ISynchronousInvoke.Invoke<TIn, TOut>(Func<TIn, TOut> function, TIn value)
        {
            return SyncInvoke(() => function(value));
        }

        private void AsyncInvoke(Action action, TimeSpan wait, TimeSpan timeout)
        {
            //If a wait longer than the minimum is specified
            //then wait for the specified time and then invoke
            if (wait > _MinimumWait) { WaitThenInvoke(action, wait, timeout); }
            else
            {
                //Invoke the action
                try
                {
                    if (InvokeRequired) { Invoke(action); }
                    else { action(); }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
            }
        }
        /// <summary>
        /// Runs as a timer callback; the using block disposes the info and with it the timer.
        /// </summary>
        private void OnTimeoutCompleted(Object state)
        {
            using (InvokeDispatcherInfo info = (InvokeDispatcherInfo)state)
            {
                //Remove this timer from the list of pending timeouts
                lock (_TimeoutCollection) { _TimeoutCollection.Remove(info.Timer); }
                ExceptionHandler.Handle(new TimeoutException(String.Format(CultureInfo.InvariantCulture, "Timeout in '{0}'", info.Action.Method.Name)));
            }
        }
        /// <summary>
        /// The action is read and run before the using block disposes the info, which clears
        /// Action.
        /// </summary>
        private void OnWaitCompleted(Object state)
        {
            using (InvokeDispatcherInfo info = (InvokeDispatcherInfo)state)
            {
                //Remove this timer from the list of pending waits
                lock (_WaitingCollection) { _WaitingCollection.Remove(info.Timer); }
                //Invoke this action now that the time has elapsed
                AsyncInvoke(info.Action, TimeSpan.Zero, info.Timeout);
            }
        }
        /// <summary>
        /// On any exception the caller receives default(TOut), for example 0 for an int, so a
        /// failure and a real default result look the same.
        /// </summary>
        private TOut SyncInvoke<TOut>(Func<TOut> function)
        {
            TOut result;
            try
            {
                if (InvokeRequired) { result = Invoke(function); }
                else { result = function(); }
            }
            catch (Exception ex)
            {
                result = default(TOut);
                ExceptionHandler.Handle(ex);
            }
            return result;
        }
        private void WaitThenInvoke(Action action, TimeSpan wait, TimeSpan timeout)
        {
            SafeTimer timer = CreateInvokeTimer(action, wait, timeout, OnWaitCompleted);
            // The list is locked on itself because timer callbacks remove entries from other
            // threads; it holds each pending timer until its callback runs.
            lock (_WaitingCollection) { _WaitingCollection.Add(timer); }
            TimeSpan timerWait = Range.Min(wait, _MaximumTimeSpan);
            // The infinite period makes the timer fire once.
            timer.Change(timerWait, _Infinite);
        }
        private static SafeTimer CreateInvokeTimer(Action action, TimeSpan wait, TimeSpan timeout, TimerCallback callback)
        {
            InvokeDispatcherInfo info = new InvokeDispatcherInfo(action, wait, timeout);
            // Both times are infinite, so the timer stays idle until WaitThenInvoke calls Change;
            // the callback therefore cannot run before info.Timer is set and the timer is listed.
            SafeTimer timer = new SafeTimer(callback, info, _Infinite, _Infinite);
            info.Timer = timer;
            return timer;
        }

        /// <summary>
        /// A value of -1 ms is the System.Threading value for an infinite due time or period.
        /// </summary>
        private static readonly TimeSpan _Infinite =        TimeSpan.FromMilliseconds(-1);
        private static readonly TimeSpan _MaximumTimeSpan = TimeSpan.FromMilliseconds(Int32.MaxValue);
        private static readonly TimeSpan _MinimumWait =     TimeSpan.FromMilliseconds(100);

        private List<SafeTimer> _TimeoutCollection;
        private List<SafeTimer> _WaitingCollection;

        #region Nested Types

        private class InvokeDispatcherInfo : Disposable
        {
            public InvokeDispatcherInfo(Action action, TimeSpan wait, TimeSpan timeout)
            {
                Action = action;
                Wait = wait;
                Timeout = timeout;
            }

            public Action Action { get; private set; }
            public TimeSpan Timeout { get; private set; }
            public SafeTimer Timer { get; set; }
            private TimeSpan Wait { get; set; }

            /// <summary>
            /// Disposes the timer it owns and drops the action reference.
            /// </summary>
            protected override void Dispose(Boolean disposing)
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                Action = null;
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
