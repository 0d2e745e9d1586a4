using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Transformers {
  /// <summary>
  /// Base for transformers of six inputs. A subclass implements only the callback TransformThen.
  /// The blocking Transform and event-based TransformAsync are built on it.
  /// </summary>
  public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>, ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> {
    /// <summary>
    /// Private backing event, reachable only through the explicit IAsyncTransformer member.
    /// </summary>
    private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
    event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.TransformCompleted { add { this.TransformCompleted += value; } remove { this.TransformCompleted -= value; } }
    void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6) {
      // No wait handle, so nothing blocks. Completion is reported only through the
      // TransformCompleted event, raised on whatever thread the subclass uses for the callback. A
      // failure carries default(TOut) as its result.
      this.TransformThen(value1, value2, value3, value4, value5, value6, null,
                         result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                         error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
    }
    /// <summary>
    /// Subclass contract: start the work and call exactly one of onSuccess or onFailure when it is
    /// done, on any thread. Both are never null here. With a wait handle, a missing call hangs
    /// Transform.
    /// </summary>
    protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6,
                                          Action<TOut> onSuccess, Action<Exception> onFailure);
    /// <summary>
    /// Callback entry point. With a non-null waitHandle, the handle is set after whichever callback
    /// runs. A null handle passes the callbacks through unchanged.
    /// </summary>
    public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6,
                      EventWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure) {
      // Both callbacks are checked before any work starts, so a bad call fails on the calling
      // thread and never reaches the subclass.
      if (onSuccess == null)
        throw new ArgumentNullException("onSuccess");
      if (onFailure == null)
        throw new ArgumentNullException("onFailure");

      // The handle is set only after the caller's callback has run. A thread waiting on it
      // therefore sees the result or error already stored. Swapping the order would let Transform
      // read retVal before it is assigned.
      var onCompleteSuccess = waitHandle != null ? (Result => { onSuccess(Result); waitHandle.Set(); }) : onSuccess;
      var onCompleteFailure = waitHandle != null ? (err => { onFailure(err); waitHandle.Set(); }) : onFailure;
      this.TransformThen(value1, value2, value3, value4, value5, value6, onCompleteSuccess, onCompleteFailure);
    }
    /// <summary>
    /// Blocking form: waits for completion, then returns the result or throws the reported error.
    /// </summary>
    TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6) {
      TOut retVal = default(TOut);
      Exception error = null;
      // Manual reset, initially unsignaled. If the subclass completes synchronously, the handle is
      // already set before WaitOne and stays set, so the wait returns at once instead of missing
      // the signal.
      using (var waitHandle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
      {
        this.TransformThen(value1, value2, value3, value4, value5, value6, waitHandle,
                           result => retVal = result, err => error = err);
        // Blocks until the subclass calls one of the two callbacks. If it never calls either, this
        // wait never returns.
        waitHandle.WaitOne();
      }
      // A failure reported through onFailure surfaces to the blocking caller as this exception. On
      // failure retVal keeps default(TOut).
      if (error != null)
        throw error;
      return retVal;
    }
    /// <summary>
    /// Override to change how completion is raised. Calling base keeps subscribers notified.
    /// </summary>
    protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e) {
      // Copied to a local so an unsubscribe on another thread between the null check and the call
      // cannot leave a null delegate.
      EventHandler<ResultEventArgs<TOut>> handler = this.TransformCompleted;
      if (handler != null) {
        handler(this, e);
      }
    }
  }
  /// <summary>
  /// Same design as the six-input base, for seven inputs.
  /// </summary>
  public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> {
    private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
    event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.TransformCompleted { add { this.TransformCompleted += value; } remove { this.TransformCompleted -= value; } }
    void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, null,
                         result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                         error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
    }
    protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
                                          Action<TOut> onSuccess, Action<Exception> onFailure);
    public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7,
                      EventWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure) {
      if (onSuccess == null)
        throw new ArgumentNullException("onSuccess");
      if (onFailure == null)
        throw new ArgumentNullException("onFailure");

      var onCompleteSuccess = waitHandle != null ? (Result => { onSuccess(Result); waitHandle.Set(); }) : onSuccess;
      var onCompleteFailure = waitHandle != null ? (err => { onFailure(err); waitHandle.Set(); }) : onFailure;
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, onCompleteSuccess, onCompleteFailure);
    }
    TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
      TOut retVal = default(TOut);
      Exception error = null;
      using (var waitHandle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
      {
        this.TransformThen(value1, value2, value3, value4, value5, value6, value7, waitHandle,
                           result => retVal = result, err => error = err);
        waitHandle.WaitOne();
      }
      if (error != null)
        throw error;
      return retVal;
    }
    protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e) {
      EventHandler<ResultEventArgs<TOut>> handler = this.TransformCompleted;
      if (handler != null) {
        handler(this, e);
      }
    }
  }
  /// <summary>
  /// Same design as the six-input base, for eight inputs.
  /// </summary>
  public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> {
    private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
    event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.TransformCompleted { add { this.TransformCompleted += value; } remove { this.TransformCompleted -= value; } }
    void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, value8, null,
                         result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                         error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
    }
    protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8,
                                          Action<TOut> onSuccess, Action<Exception> onFailure);
    public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8,
                      EventWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure) {
      if (onSuccess == null)
        throw new ArgumentNullException("onSuccess");
      if (onFailure == null)
        throw new ArgumentNullException("onFailure");

      var onCompleteSuccess = waitHandle != null ? (Result => { onSuccess(Result); waitHandle.Set(); }) : onSuccess;
      var onCompleteFailure = waitHandle != null ? (err => { onFailure(err); waitHandle.Set(); }) : onFailure;
      this.TransformThen(value1, value2, value3, value4, value5, value6, value7, value8, onCompleteSuccess, onCompleteFailure);
    }
    TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
      TOut retVal = default(TOut);
      Exception error = null;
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
      EventHandler<ResultEventArgs<TOut>> handler = this.TransformCompleted;
      if (handler != null) {
        handler(this, e);
      }
    }
  }
}
