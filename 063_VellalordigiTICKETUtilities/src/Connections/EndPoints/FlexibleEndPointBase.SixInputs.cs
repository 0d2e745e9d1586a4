/*
 * Six-value variant of the flexible endpoint base, turning one abstract callback-driven send into
 * both a synchronous and an event-reporting send. A call to Send obtains a wait handle, passes it
 * with capturing callbacks through the public SendThen, and waits; the public SendThen wraps the
 * callbacks to set that handle and forwards to the derived implementation. SendAsync passes no
 * handle and lets OnSendCompleted raise SendCompleted.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
    public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6> : IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6>
    {
        public event EventHandler<ExceptionEventArgs> SendCompleted;

        public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6)
        {
            // OnSendCompleted is passed as a method group matching the failure callback, so a
            // failure raises SendCompleted with the exception and success raises it with null.
            SendThen(value1, value2, value3, value4, value5, value6, null, () => OnSendCompleted(null), OnSendCompleted);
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

        public void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6)
        {
            Exception error = null;
            using (var waitHandle = AssociatedItemProviderExtends.GetItem<string, EventResetMode, bool, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.AutoReset, false))
            {
                SendThen(value1, value2, value3, value4, value5, value6, waitHandle, () => { }, err => error = err);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                // Error is read only after WaitOne returns; the failure wrapper assigns it before
                // calling Set, so the value is already in place here.
                throw error;
            }
        }

        public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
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
            // Without a handle the caller's callbacks go to the derived SendThen as they are,
            // which is the path SendAsync takes.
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
            SendThen(value1, value2, value3, value4, value5, value6, sucess, failure);
        }

        /// <summary>
        /// A derived class sends the six values here and reports the outcome by calling one of the
        /// two callbacks once the send finishes.
        /// </summary>
        protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, Action onSuccess, Action<Exception> onFailure);

        public virtual void OnSendCompleted(Exception error)
        {
            var sendCompleted = SendCompleted;
            if (sendCompleted != null)
            {
                sendCompleted(this, new ExceptionEventArgs(error));
            }
        }
    }
}
