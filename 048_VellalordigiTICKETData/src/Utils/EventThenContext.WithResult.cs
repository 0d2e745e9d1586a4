/*
 * Turns one event into a callback. OnEvent takes the stored wait handle and callbacks. HandleEvent
 * then reads any error through TryGetError, else passes GetResult's value to the success callback,
 * and finally sets the wait handle. Subclasses decide how the result and the error are read from
 * their event arguments.
 */
using System;
using System.Threading;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Utils
{
    /// <summary>
    /// The form of EventThenContext whose success step receives the result taken from the event.
    /// </summary>
    public abstract class EventThenContext<TEventArgs, TResult> where TEventArgs : EventArgs
    {
        private Action<Exception> _OnFailure;
        private Action<TResult> _OnSuccess;
        private WaitHandle _WaitHandle;

        protected EventThenContext(
            [CanBeNull] WaitHandle waitHandle,
            [NotNull] Action<TResult> onSuccess,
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
            [NotNull] Action<TResult> onSuccess,
            [NotNull] Action<Exception> onFailure)
        {
            Exception exception;
            if (!TryGetError(e, out exception))
            {
                // An exception from GetResult or from onSuccess itself goes to onFailure too, so
                // the caller hears of every failure through one path.
                try
                {
                    onSuccess.Invoke(GetResult(e));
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

            // Set last, so a thread waiting on the handle resumes only after the callback has run.
            if (waitHandle != null)
            {
                waitHandle.Set();
            }
        }

        public virtual void OnEvent(object sender, TEventArgs e)
        {
            var waitHandle = _WaitHandle;
            // Each stored value is taken and cleared before handling, so the handle and the
            // callbacks serve the first event only and are not held afterwards.
            _WaitHandle = null;

            var onSuccess = _OnSuccess;
            _OnSuccess = null;

            var onFailure = _OnFailure;
            _OnFailure = null;

            HandleEvent(sender, e, waitHandle, onSuccess, onFailure);
        }

        protected abstract TResult GetResult(TEventArgs eventArgs);

        /// <summary>
        /// Returning true sends the error to onFailure and skips GetResult and onSuccess.
        /// </summary>
        protected abstract bool TryGetError(TEventArgs eventArgs, out Exception error);
    }
}
