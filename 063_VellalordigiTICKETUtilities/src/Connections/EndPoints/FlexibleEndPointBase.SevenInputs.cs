/*
 * Defines the seven-value endpoint base: callers choose between Send, which blocks and rethrows
 * failures, and SendAsync, which reports the outcome on the SendCompleted event. Both delegate to
 * the public SendThen, and that method in turn forwards to the protected abstract SendThen that a
 * derived class fills in. A wait handle, when supplied, is signalled by wrapped callbacks, and
 * that signal is what releases Send.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
    public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7> : IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7>
    {
        public event EventHandler<ExceptionEventArgs> SendCompleted;

        public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7)
        {
            SendThen(value1, value2, value3, value4, value5, value6, value7, null, () => OnSendCompleted(null), OnSendCompleted);
        }

        /// <summary>
        /// Only Open and Close change this flag, and the send methods here do not read it; since
        /// the setter is private, overrides of Open or Close must call the base to keep it in step.
        /// </summary>
        public virtual bool IsOpen { get; private set; }

        public virtual void Close()
        {
            IsOpen = false;
        }

        public virtual void Open()
        {
            IsOpen = true;
        }

        public void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7)
        {
            Exception error = null;
            using (var waitHandle = AssociatedItemProviderExtends.GetItem<string, EventResetMode, bool, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.AutoReset, false))
            {
                // The success callback does nothing and the failure callback stores the exception
                // in error for the throw after the wait.
                SendThen(value1, value2, value3, value4, value5, value6, value7, waitHandle, () => { }, err => error = err);
                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }
        }

        public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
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
            SendThen(value1, value2, value3, value4, value5, value6, value7, sucess, failure);
        }

        protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, Action onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// Being public and virtual, it also serves as the failure callback in SendAsync and can be
        /// called or overridden to raise the event with any error, where null stands for success.
        /// </summary>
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
