/*
 * Gives two- to six-input transformers one callback-based core and builds blocking, event-raising
 * and wait-handle-signalling entry points on top of it, so a subclass implements only the
 * protected TransformThen for its arity. Each class follows the same path: the public
 * TransformThen checks both callbacks, optionally wraps them so a WaitHandle is signalled after
 * the callback runs, then hands off to the subclass. The explicit Transform blocks on such a
 * handle and returns or rethrows what the callbacks captured. The explicit TransformAsync passes
 * no handle and turns the callback outcome into a TransformCompleted event. The five classes
 * differ only in how many input values they carry through.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Base class defining general purpose Transformer behaviour.
    /// </summary>
    /// <remarks>
    /// This is based on laziness and to muc a away to stop having to implement two levels of interface code in every single subclassed Transformer.
    /// </remarks>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TOut> :
        IFlexibleTransformer<TIn1, TIn2, TOut>
    {
        /// <summary>
        /// Backing delegate for the interface event below; kept private so listeners can only
        /// subscribe through the interface, and only OnTransformCompleted raises it.
        /// </summary>
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        /// <summary>
        /// Explicit interface event that forwards add and remove straight to the private backing
        /// event, so a subscription made through IAsyncTransformer is the one OnTransformCompleted
        /// invokes.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TOut>.TransformCompleted
        {
            add
            {
                TransformCompleted += value;
            }

            remove
            {
                TransformCompleted -= value;
            }
        }

        #region IAsyncTransformer<..> Members
        /// <summary>
        /// No thread is started here: this returns once the subclass's TransformThen returns. The
        /// event is raised whenever the subclass invokes a callback, which may be later on another
        /// thread or before this call returns. Success raises the event with the result and a null
        /// error. Failure raises it with default(TOut) and the exception, so listeners must check
        /// the error before trusting the result.
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TOut>.TransformAsync(TIn1 value1, TIn2 value2)
        {
            TransformThen(value1, value2, null, /*waitHandle*/
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)), /*onSuccess*/
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))); /*error*/
        }
        #endregion

        #region IFlexibleTransformer<...> Members
        /// <summary>
        /// Public entry that lets a caller pass their own WaitHandle and be signalled once the
        /// outcome has been delivered. A null handle means the callbacks are passed through
        /// unchanged.
        /// </summary>
        public void TransformThen(TIn1 value1, TIn2 value2, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            // Both callbacks are checked before any work is handed to the subclass, so a bad
            // argument fails at once on the calling thread rather than later inside the transform.
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            // With a handle, the caller's callback runs before Set. Transform depends on this
            // order: it reads the captured result right after WaitOne, so signalling first could
            // wake it before the value is stored.
            Action<TOut> success = waitHandle == null
                                       ? onSuccess
                                       : x =>
                                       {
                                           onSuccess(x);
                                           waitHandle.Set();
                                       };
            // Failure gets the same wrapping as success, so the waiter is released whichever way
            // the subclass finishes.
            Action<Exception> failure = waitHandle == null
                                            ? onFailure
                                            : x =>
                                            {
                                                onFailure(x);
                                                waitHandle.Set();
                                            };

            // Resolves to the protected abstract overload, which takes no WaitHandle, so the
            // subclass only ever sees the possibly wrapped callbacks.
            TransformThen(value1,
                          value2,
                          success,
                          failure);
        }
        #endregion

        #region ITransformer<...> Members
        /// <summary>
        /// Blocking form built on the callback form. The lambdas write into the two locals, and the
        /// handle keeps the method from reading them until one callback has run. For example, if
        /// the subclass calls onFailure(ex), error becomes ex and retVal stays default. The handle
        /// is then set, WaitOne returns, and ex is thrown.
        /// </summary>
        TOut ITransformer<TIn1, TIn2, TOut>.Transform(TIn1 value1, TIn2 value2)
        {
            TOut retVal = default(TOut);
            Exception error = null;
            // The handle is requested from the provider in manual-reset mode. The using block
            // disposes it only after WaitOne has returned, by which point the wrapped callback has
            // already called Set.
            using (var threadSync = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(value1,
                              value2,
                              threadSync,
                              result => retVal = result,
                              err => error = err);
                // Waits until the subclass invokes either callback; if it never calls one, this
                // call does not return.
                threadSync.WaitOne();
            }
            // A captured failure takes precedence: the exception is rethrown here instead of
            // returning the default value left in retVal.
            if (error != null)
                throw error;

            return retVal;
        }
        #endregion

        #region Protected routines
        /// <summary>
        /// The only member a subclass must implement. It must eventually call exactly one of
        /// onSuccess or onFailure, because Transform waits for that and TransformAsync raises its
        /// event from it.
        /// </summary>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// Overridable hook through which every completion from TransformAsync reaches listeners;
        /// an override that does not call the base stops the event from being raised.
        /// </summary>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            // Copies the delegate to a local first, so that a listener removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            var eventListeners = TransformCompleted;

            if (eventListeners != null)
            {
                eventListeners(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Three-input version of the same design: a private event behind an explicit interface event,
    /// wrapping of callbacks with an optional handle, and a blocking Transform over the abstract
    /// callback method.
    /// </summary>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TOut>
        : IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>
    {
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TOut>.TransformCompleted
        {
            add
            {
                TransformCompleted += value;
            }

            remove
            {
                TransformCompleted -= value;
            }
        }

        #region IAsyncTransformer<..> Members
        /// <summary>
        /// As with two inputs, completion is reported only through TransformCompleted, with a null
        /// error on success and default(TOut) with the exception on failure.
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TIn3, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            TransformThen(value1, value2, value3, null, /*waitHandle*/
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)), /*onSuccess*/
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))); /*error*/
        }
        #endregion

        #region IFlexibleTransformer<...> Members
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<TOut> success = waitHandle == null
                                       ? onSuccess
                                       : x =>
                                       {
                                           onSuccess(x);
                                           waitHandle.Set();
                                       };
            // The failure wrapper also calls Set after onFailure, so a thread blocked in Transform
            // is released on errors as well as on results.
            Action<Exception> failure = waitHandle == null
                                            ? onFailure
                                            : x =>
                                            {
                                                onFailure(x);
                                                waitHandle.Set();
                                            };

            TransformThen(value1,
                          value2,
                          value3,
                          success,
                          failure);
        }
        #endregion

        #region ITransformer<...> Members
        TOut ITransformer<TIn1, TIn2, TIn3, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            TOut retVal = default(TOut);
            Exception error = null;
            // Each call obtains and disposes its own handle, so concurrent Transform calls on one
            // instance do not share a signal. The captured locals are likewise per call.
            using (var threadSync = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(value1,
                              value2,
                              value3,
                              threadSync,
                              result => retVal = result,
                              err => error = err);
                threadSync.WaitOne();
            }
            if (error != null)
                throw error;

            return retVal;
        }
        #endregion

        #region Protected routines
        /// <summary>
        /// Three-input hook for subclasses, under the same rule that exactly one callback must
        /// eventually be invoked.
        /// </summary>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, Action<TOut> onSuccess, Action<Exception> onFailure);

        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            var eventListeners = TransformCompleted;

            if (eventListeners != null)
            {
                eventListeners(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Four-input version; its members mirror the classes above, with value4 carried through each
    /// call unchanged.
    /// </summary>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TOut>
        : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut>.TransformCompleted
        {
            add
            {
                TransformCompleted += value;
            }

            remove
            {
                TransformCompleted -= value;
            }
        }

        #region IAsyncTransformer<..> Members
        void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            TransformThen(value1, value2, value3, value4, null, /*waitHandle*/
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)), /*onSuccess*/
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))); /*error*/
        }
        #endregion

        #region IFlexibleTransformer<...> Members
        /// <summary>
        /// Throws ArgumentNullException for a missing callback before anything else runs. A null
        /// waitHandle is allowed and skips the signalling wrappers.
        /// </summary>
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<TOut> success = waitHandle == null
                                       ? onSuccess
                                       : x =>
                                       {
                                           onSuccess(x);
                                           waitHandle.Set();
                                       };
            Action<Exception> failure = waitHandle == null
                                            ? onFailure
                                            : x =>
                                            {
                                                onFailure(x);
                                                waitHandle.Set();
                                            };

            TransformThen(value1,
                          value2,
                          value3,
                          value4,
                          success,
                          failure);
        }
        #endregion

        #region ITransformer<...> Members
        TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            TOut retVal = default(TOut);
            Exception error = null;
            // Blocks the calling thread; any value the subclass passes to onSuccess, including
            // null, is returned unless onFailure ran.
            using (var threadSync = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(value1,
                              value2,
                              value3,
                              value4,
                              threadSync,
                              result => retVal = result,
                              err => error = err);
                threadSync.WaitOne();
            }
            if (error != null)
                throw error;

            return retVal;
        }
        #endregion

        #region Protected routines
        /// <summary>
        /// Four-input hook for subclasses; it receives only callbacks, and any handle the caller
        /// supplied is signalled by the wrappers around them.
        /// </summary>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, Action<TOut> onSuccess, Action<Exception> onFailure);

        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            var eventListeners = TransformCompleted;

            if (eventListeners != null)
            {
                eventListeners(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Five-input version; only the number of carried input values differs from the classes above.
    /// </summary>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
        : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.TransformCompleted
        {
            add
            {
                TransformCompleted += value;
            }

            remove
            {
                TransformCompleted -= value;
            }
        }

        #region IAsyncTransformer<..> Members
        void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            TransformThen(value1, value2, value3, value4, value5, null, /*waitHandle*/
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)), /*onSuccess*/
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))); /*error*/
        }
        #endregion

        #region IFlexibleTransformer<...> Members
        /// <summary>
        /// Same validation and wrapping as the smaller arities; the wrapped delegates are what
        /// reach the subclass, so Set runs on whatever thread the subclass completes on.
        /// </summary>
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<TOut> success = waitHandle == null
                                       ? onSuccess
                                       : x =>
                                       {
                                           onSuccess(x);
                                           waitHandle.Set();
                                       };
            Action<Exception> failure = waitHandle == null
                                            ? onFailure
                                            : x =>
                                            {
                                                onFailure(x);
                                                waitHandle.Set();
                                            };

            TransformThen(value1,
                          value2,
                          value3,
                          value4,
                          value5,
                          success,
                          failure);
        }
        #endregion

        #region ITransformer<...> Members
        TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            TOut retVal = default(TOut);
            Exception error = null;
            // The result and error locals are written by the callback, possibly on another thread,
            // and are read only after WaitOne returns.
            using (var threadSync = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(value1,
                              value2,
                              value3,
                              value4,
                              value5,
                              threadSync,
                              result => retVal = result,
                              err => error = err);
                threadSync.WaitOne();
            }
            if (error != null)
                throw error;

            return retVal;
        }
        #endregion

        #region Protected routines
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, Action<TOut> onSuccess, Action<Exception> onFailure);

        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            var eventListeners = TransformCompleted;

            if (eventListeners != null)
            {
                eventListeners(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Six-input version, the largest arity here, built the same way as the classes above.
    /// </summary>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>
        : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>
    {
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.TransformCompleted
        {
            add
            {
                TransformCompleted += value;
            }

            remove
            {
                TransformCompleted -= value;
            }
        }

        #region IAsyncTransformer<..> Members
        /// <summary>
        /// Passes null for the handle, so the raw event-raising lambdas reach the subclass with no
        /// signalling step.
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6)
        {
            TransformThen(value1, value2, value3, value4, value5, value6, null, /*waitHandle*/
                result => OnTransformCompleted(new ResultEventArgs<TOut>(result, null)), /*onSuccess*/
                error => OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))); /*error*/
        }
        #endregion

        #region IFlexibleTransformer<...> Members
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            Action<TOut> success = waitHandle == null
                                       ? onSuccess
                                       : x =>
                                       {
                                           onSuccess(x);
                                           waitHandle.Set();
                                       };
            Action<Exception> failure = waitHandle == null
                                            ? onFailure
                                            : x =>
                                            {
                                                onFailure(x);
                                                waitHandle.Set();
                                            };

            TransformThen(value1,
                          value2,
                          value3,
                          value4,
                          value5,
                          value6,
                          success,
                          failure);
        }
        #endregion

        #region ITransformer<...> Members
        /// <summary>
        /// The result is returned only after the handle has been signalled; until then the caller's
        /// thread waits inside WaitOne.
        /// </summary>
        TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6)
        {
            TOut retVal = default(TOut);
            Exception error = null;
            using (var threadSync = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                TransformThen(value1,
                              value2,
                              value3,
                              value4,
                              value5,
                              value6,
                              threadSync,
                              result => retVal = result,
                              err => error = err);
                threadSync.WaitOne();
            }
            // When the subclass reports failure, the exception object it passed is rethrown to the
            // caller and retVal is discarded.
            if (error != null)
                throw error;

            return retVal;
        }
        #endregion

        #region Protected routines
        /// <summary>
        /// Six-input hook; the values arrive in the same order the public entry points received
        /// them.
        /// </summary>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// As in the other arities, listeners get this instance as the sender and run on the thread
        /// that invoked the completion callback.
        /// </summary>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            var eventListeners = TransformCompleted;

            if (eventListeners != null)
            {
                eventListeners(this, e);
            }
        }
        #endregion
    }
}
