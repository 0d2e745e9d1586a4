/*
 * Two abstract base classes, one taking seven inputs and one taking eight, let a subclass
 * implement a single callback-based transform and get wait-handle, blocking and event-based
 * variants from it. The subclass implements the protected TransformThen and reports through
 * onSuccess or onFailure. The public TransformThen wraps those callbacks so that a supplied wait
 * handle is set after the callback runs. Transform blocks on such a handle, then rethrows a
 * captured error or returns the result. TransformAsync routes both outcomes into the
 * TransformCompleted event.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Transformers {
  public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
    /// <summary>
    /// The event is private and is reachable only through the explicit IAsyncTransformer event,
    /// whose accessors forward here.
    /// </summary>
    private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
    event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.TransformCompleted { add { this.TransformCompleted += value; } remove { this.TransformCompleted -= value; } }
    /// <summary>
    /// No wait handle is passed, so the callbacks run unwrapped. Success raises TransformCompleted
    /// with the result and a null error, and failure raises it with default(TOut) and the
    /// exception. Whether this returns before completion depends on the subclass.
    /// </summary>
    void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, null,
                         result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                         error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
    }
    /// <summary>
    /// Implementations report the outcome through one of the two callbacks. Transform waits until a
    /// callback sets its handle, so an implementation that calls neither leaves that caller
    /// blocked.
    /// </summary>
    protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
                                          Action<TOut> onSuccess, Action<Exception> onFailure);
    public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
                      WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure) {
      if (onSuccess == null)
        throw new ArgumentNullException("onSuccess");
      if (onFailure == null)
        throw new ArgumentNullException("onFailure");

      // The caller's callback runs before Set, so when WaitOne returns in Transform, retVal or
      // error is already assigned. With a null handle the caller's delegates are passed through
      // unchanged.
      var onCompleteSuccess = waitHandle != null ? (Result => { onSuccess(Result); waitHandle.Set(); }) : onSuccess;
      var onCompleteFailure = waitHandle != null ? (err => { onFailure(err); waitHandle.Set(); }) : onFailure;
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, onCompleteSuccess, onCompleteFailure);
    }
    TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
      TOut retVal = default(TOut);
      Exception error = null;
      // The handle starts unsignalled so that WaitOne blocks. Manual reset keeps it signalled if
      // Set runs before WaitOne, as when the subclass completes on the calling thread.
      using (var waitHandle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
      {
        this.TransformThen(value1, value2, value3, value4, value5, value6, value7, waitHandle,
                           result => retVal = result, err => error = err);
        waitHandle.WaitOne();
      }
      // A failure reported through onFailure surfaces as an exception on the calling thread.
      // Otherwise the value captured by the success callback is returned.
      if (error != null)
        throw error;
      return retVal;
    }
    protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e) {
      // Copying the delegate to a local keeps a handler removed between the null check and the
      // call from causing a null dereference.
      EventHandler<ResultEventArgs<TOut>> handler = this.TransformCompleted;
      if (handler != null) {
        handler(this, e);
      }
    }
  }
  /// <summary>
  /// This class matches the seven-input class, with the eighth input passed through every path.
  /// </summary>
  public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
    private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
    event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.TransformCompleted { add { this.TransformCompleted += value; } remove { this.TransformCompleted -= value; } }
    void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, value8, null,
                         result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                         error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
    }
    /// <summary>
    /// This overload has the same contract as the seven-input abstract method: the outcome goes to
    /// exactly the callbacks it is given.
    /// </summary>
    protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8,
                                          Action<TOut> onSuccess, Action<Exception> onFailure);
    public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8,
                      WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure) {
      if (onSuccess == null)
        throw new ArgumentNullException("onSuccess");
      if (onFailure == null)
        throw new ArgumentNullException("onFailure");

      // Both wrappers capture the same handle, so whichever outcome occurs releases the waiter.
      var onCompleteSuccess = waitHandle != null ? (Result => { onSuccess(Result); waitHandle.Set(); }) : onSuccess;
      var onCompleteFailure = waitHandle != null ? (err => { onFailure(err); waitHandle.Set(); }) : onFailure;
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, value8, onCompleteSuccess, onCompleteFailure);
    }
    TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
      TOut retVal = default(TOut);
      Exception error = null;
      // The handle is disposed when the using block ends, after WaitOne has returned, so it is set
      // before it is disposed.
      using (var waitHandle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
      {
        this.TransformThen(value1, value2, value3, value4, value5, value6, value7, value8, waitHandle,
                           result => retVal = result, err => error = err);
        waitHandle.WaitOne();
      }
      if (error != null)
        throw error;
      return retVal;
    }
    protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e) {
      // The event is raised on whatever thread invoked the completion callback.
      EventHandler<ResultEventArgs<TOut>> handler = this.TransformCompleted;
      if (handler != null) {
        handler(this, e);
      }
    }
  }
}
