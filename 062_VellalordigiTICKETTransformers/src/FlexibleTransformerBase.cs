/*
 * Lets a subclass implement one callback-based transformation and offers it in three styles: a
 * callback call that can also signal a wait handle, a blocking Transform that waits for the
 * callback and rethrows a reported error, and a TransformAsync that reports through the
 * TransformCompleted event. Every style goes through the public TransformThen, which checks the
 * callbacks, wraps them to signal the handle when one is given, and then calls the protected
 * abstract TransformThen. The first class works on object values, and the generic class repeats
 * the same flow with typed input TIn1 and output TOut.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Transformers
{
    public abstract class FlexibleTransformerBase
        : IFlexibleTransformer,
          ITransformer,
          IAsyncTransformer
    {
        #region Events

        /// <summary>
        /// Backing event for the explicitly implemented IAsyncTransformer event; it is private, so
        /// handlers can only be attached through the interface, and only OnTransformCompleted
        /// raises it.
        /// </summary>
        private event EventHandler<ResultEventArgs<object>> TransformCompleted;
        event EventHandler<ResultEventArgs<object>> IAsyncTransformer.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// In order to fulfil the inherited interface, this was made an explicit interface implementation.
        /// Notes that this is an asynchronous method.
        /// </summary>
        void IAsyncTransformer.TransformAsync(object value)
        {
            // No wait handle is passed, so nothing blocks here; subscribers get either the result
            // with a null error or a null result with the exception.
            TransformThen(
                value,
                null,
                result => OnTransformCompleted(new ResultEventArgs<object>(result, null)),
                error => OnTransformCompleted(new ResultEventArgs<object>(null, error))
            );
        }

        #endregion

        #region Methods

        #region TransformThen

        /// <summary>
        /// Rejects null callbacks, then gives the subclass either the caller's callbacks unchanged
        /// or wrappers that also signal waitHandle; the blocking Transform relies on that signal.
        /// </summary>
        public void TransformThen(
            object value,
            WaitHandle waitHandle,
            Action<object> onSuccess,
            Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");

            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<object> success;
            Action<Exception> failure;

            if (waitHandle != null)
            {
                // The callback runs before Set, so anything it stores, such as the result captured
                // by Transform, is in place before a thread waiting on the handle wakes up.
                success = x =>
                {
                    onSuccess(x);
                    waitHandle.Set();
                };
                failure = x =>
                {
                    onFailure(x);
                    waitHandle.Set();
                };
            }
            else
            {
                // In this case we don't have to do anything else
                success = onSuccess;
                failure = onFailure;
            }

            TransformThen(value, success, failure);
        }
        #endregion

        #region TransformWait
        object ITransformer.Transform(object value)
        {
            object retVal = null;
            Exception error = null;
            // The wrapped callbacks set up by the public TransformThen signal this handle, and the
            // using block disposes it once the wait is over.
            using (var @event = new EventWaitHandleProvider().GetItem<string, EventResetMode, bool, EventWaitHandle>(
                "TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(
                    value,
                    @event,
                    result => retVal = result,
                    err => error = err
                );
                // Waits with no timeout until the subclass invokes one of the callbacks; if it
                // never does, this call never returns.
                @event.WaitOne();
            }

            // A failure passed to onFailure is thrown here on the calling thread as the same
            // exception object; on success retVal holds whatever onSuccess received, which may be
            // null.
            if (error != null)
            {
                throw error;
            }

            return retVal;
        }
        #endregion

        #region TransformThen Implementations
        /// <summary>
        /// Subclasses may finish synchronously or on another thread, but they must eventually call
        /// onSuccess or onFailure, or a blocking Transform waits forever.
        /// </summary>
        protected abstract void TransformThen(
            object value,
            Action<object> onSuccess,
            Action<Exception> onFailure);

        #endregion

        #region OnTransformCompleted

        protected virtual void OnTransformCompleted(ResultEventArgs<object> e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null dereference.
            var completed = TransformCompleted;
            if (completed != null)
            {
                completed(this, e);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Typed version of the class above with the same flow; failures sent to TransformCompleted
    /// carry default(TOut) as the result.
    /// </summary>
    public abstract class FlexibleTransformerBase<TIn1, TOut>
        : IFlexibleTransformer<TIn1, TOut>,
          ITransformer<TIn1, TOut>,
          IAsyncTransformer<TIn1, TOut>
    {
        #region Events

        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TOut>.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// In order to fulfil the inherited interface, this was made an explicit interface implementation.
        /// Notes that this is an asynchronous method.
        /// </summary>
        void IAsyncTransformer<TIn1, TOut>.TransformAsync(TIn1 value1)
        {
            TransformThen(
                value1,
                null,
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))
            );
        }

        #endregion

        #region Methods

        #region TransformThen

        public void TransformThen(
            TIn1 value1,
            WaitHandle waitHandle,
            Action<TOut> onSuccess,
            Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");

            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<TOut> success;
            Action<Exception> failure;

            if (waitHandle != null)
            {
                success = x =>
                {
                    onSuccess(x);
                    waitHandle.Set();
                };
                failure = x =>
                {
                    onFailure(x);
                    waitHandle.Set();
                };
            }
            else
            {
                // In this case we don't have to do anything else
                success = onSuccess;
                failure = onFailure;
            }

            TransformThen(value1, success, failure);
        }
        #endregion

        #region TransformWait
        TOut ITransformer<TIn1, TOut>.Transform(TIn1 value)
        {
            // Starts at default(TOut), for example 0 for an int output, but on failure the error
            // is thrown before this value could be returned.
            TOut retVal = default(TOut);
            Exception error = null;
            using (var @event = new EventWaitHandleProvider().GetItem<string, EventResetMode, bool, EventWaitHandle>(
                "TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(
                    value,
                    @event,
                    result => retVal = result,
                    err => error = err
                );
                @event.WaitOne();
            }

            if (error != null)
            {
                throw error;
            }

            return retVal;
        }
        #endregion

        #region TransformThen Implementations

        protected abstract void TransformThen(
            TIn1 value1,
            Action<TOut> onSuccess,
            Action<Exception> onFailure);
        #endregion

        #region OnTransformCompleted

        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            var completed = TransformCompleted;
            if (completed != null)
            {
                completed(this, e);
            }
        }
        #endregion
        #endregion
    }
}
