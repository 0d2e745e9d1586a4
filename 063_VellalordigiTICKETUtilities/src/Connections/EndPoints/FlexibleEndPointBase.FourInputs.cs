/*
 * Provides a four-value endpoint base whose sends all end in a protected abstract SendThen that
 * reports back through success and failure callbacks. Send waits on a handle that the wrapped
 * callbacks set, then rethrows any captured error; SendAsync raises SendCompleted instead. The
 * public SendThen sits between them, checking the callbacks and adding the handle signalling when
 * a handle is given.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
    public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3, TIn4> : IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4>
    {
        public event EventHandler<ExceptionEventArgs> SendCompleted;

        public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            SendThen(value1, value2, value3, value4, null, () => OnSendCompleted(null), OnSendCompleted);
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

        public void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            Exception error = null;
            using (var waitHandle = AssociatedItemProviderExtends.GetItem<string, EventResetMode, bool, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.AutoReset, false))
            {
                SendThen(value1, value2, value3, value4, waitHandle, () => { }, err => error = err);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
        }

        public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
        {
            // These checks run before anything is sent, so a null callback throws at once on the
            // caller's thread rather than after the send.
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
                // Each wrapper runs the caller's callback first and only then sets the handle,
                // which is why Send can read error as soon as WaitOne returns.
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
            SendThen(value1, value2, value3, value4, sucess, failure);
        }

        /// <summary>
        /// Implementations perform the send and must end by calling onSuccess or onFailure;
        /// otherwise a blocked Send never wakes.
        /// </summary>
        protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, Action onSuccess, Action<Exception> onFailure);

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
