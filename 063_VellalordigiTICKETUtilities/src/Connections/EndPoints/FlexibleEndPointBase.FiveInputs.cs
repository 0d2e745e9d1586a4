/*
 * Gives endpoints that take five values per send a blocking Send and an event-based SendAsync,
 * both built on one abstract callback-style SendThen that derived classes implement. Both routes
 * pass through the public SendThen, which rejects null callbacks and, when given a wait handle,
 * wraps them so the handle is signalled after each runs. Open and Close are the only writers of
 * IsOpen.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
    public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3, TIn4, TIn5> : IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5>
    {
        public event EventHandler<ExceptionEventArgs> SendCompleted;

        public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            // With a null handle nothing is wrapped; success raises SendCompleted with a null
            // error, while failure hands its exception to OnSendCompleted directly.
            SendThen(value1, value2, value3, value4, value5, null, () => OnSendCompleted(null), OnSendCompleted);
        }

        public virtual bool IsOpen { get; private set; }

        public virtual void Close()
        {
            IsOpen = false;
        }

        public virtual void Open()
        {
            IsOpen = true;
        }

        public void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            Exception error = null;
            using (var waitHandle = AssociatedItemProviderExtends.GetItem<string, EventResetMode, bool, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.AutoReset, false))
            {
                SendThen(value1, value2, value3, value4, value5, waitHandle, () => { }, err => error = err);
                // Returns only once the derived SendThen calls one of the callbacks; for a failure
                // with exception ex, error becomes ex, Set runs, and ex is rethrown below.
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
        }

        public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
        {
            if (onSuccess == null)
            {
                throw new ArgumentNullException("onSuccess");
            }
            if (onFailure == null)
            {
                throw new ArgumentNullException("onFailure");
            }
            Action sucess = onSuccess;
            Action<Exception> failure = onFailure;
            if (waitHandle != null)
            {
                sucess = () =>
                {
                    onSuccess();
                    waitHandle.Set();
                };
                failure = x =>
                {
                    onFailure(x);
                    waitHandle.Set();
                };
            }
            SendThen(value1, value2, value3, value4, value5, sucess, failure);
        }

        protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, Action onSuccess, Action<Exception> onFailure);

        public virtual void OnSendCompleted(Exception error)
        {
            // The local copy keeps a handler removed on another thread between the null check and
            // the call from leaving a null to invoke.
            var sendCompleted = SendCompleted;
            if (sendCompleted != null)
            {
                sendCompleted(this, new ExceptionEventArgs(error));
            }
        }
    }
}
