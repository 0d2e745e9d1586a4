/*
 * Runs follow-up work after an event instead of inside the handler. OnEvent takes the wait handle
 * and callbacks given to the constructor, clears the fields so the context no longer holds them,
 * and passes them to HandleEvent. A subclass decides through TryGetError whether the event
 * arguments carry an error, which selects between the success and failure callbacks before the
 * wait handle is signalled.
 */
using System;
using System.Threading;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Utils
{
    /// <summary>Controls the app workflow after an event rather than doing it in the OnEvent handler</summary>
    public abstract class EventThenContext<TEventArgs> where TEventArgs : EventArgs
    {
        private Action<Exception> _OnFailure;
        private Action _OnSuccess;
        private WaitHandle _WaitHandle;

        protected EventThenContext(
            [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action onSuccess,
            [NotNull] Action<Exception> onFailure)
        {
            if (onSuccess == null) throw new ArgumentNullException("onSuccess");
            if (onFailure == null) throw new ArgumentNullException("onFailure");
            _WaitHandle = waitHandle;
            _OnSuccess = onSuccess;
            _OnFailure = onFailure;
        }

        protected virtual void HandleEvent(
            object sender,
            TEventArgs e,
            [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action onSuccess,
            [NotNull] Action<Exception> onFailure)
        {
            Exception exception;
            // TryGetError returning true skips onSuccess; an exception thrown by onSuccess is
            // routed to onFailure as well.
            if (!TryGetError(e, out exception))
            {
                try
                {
                    onSuccess.Invoke();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }
            
            if (exception != null)
            {
                onFailure.Invoke(exception);
            }

            // Signalled after the callbacks, so a caller waiting on the handle resumes only once
            // the outcome has been handled.
            if (waitHandle != null)
            {   // Allow the calling code to proceed.
                waitHandle.Set();
            }
        }

        public virtual void OnEvent(object sender, TEventArgs e)
        {
            var waitHandle = _WaitHandle;
            _WaitHandle = null;

            var onSuccess = _OnSuccess;
            _OnSuccess = null;

            var onFailure = _OnFailure;
            _OnFailure = null;

            HandleEvent(sender, e, waitHandle, onSuccess, onFailure);
        }

        protected abstract bool TryGetError(TEventArgs eventArgs, out Exception error);
    }
}
