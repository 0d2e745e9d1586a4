using System;
using System.Threading;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Base class from which asynchronous transformers whose transformations don't complete
  /// instantly may derive.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn2">Type of the auxiliary value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class AsyncTransformer<TIn1, TIn2, TOut> : IAsyncTransformer<TIn1, TIn2, TOut>, IAsyncTransformer {
    #region Fields

    /// <summary>
    /// The callback(s) to invoke when the transformation process completes.
    /// </summary>
    private event EventHandler<ResultEventArgs<object>> _TransformCompletedInternal;

    /// <summary>
    /// The callback(s) to invoke when the transformation process completes.
    /// </summary>
    private event EventHandler<ResultEventArgs<TOut>> _TransformCompleted;

    /// <summary>
    /// Whether or not the transformer has been initialized.
    /// </summary>
    private bool _IsInitialized;

    #endregion

    #region Events

    /// <summary>
    /// The callback(s) to invoke when the transformation process completes.
    /// </summary>
    event EventHandler<ResultEventArgs<object>> IAsyncTransformer.TransformCompleted {
      add {
        _TransformCompletedInternal += value;
      }
      remove {
        _TransformCompletedInternal -= value;
      }
    }

    /// <summary>
    /// The callback(s) to invoke when the transformation process completes.
    /// </summary>
    public event EventHandler<ResultEventArgs<TOut>> TransformCompleted {
      add {
        _TransformCompleted += value;
      }
      remove {
        _TransformCompleted -= value;
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// A value indicating whether or not the transformer has been initialized, i.e. is ready for use.
    /// </summary>
    public bool IsInitialized {
      get {
        return _IsInitialized;
      }
      protected set {
        _IsInitialized = value;
      }
    }

    #endregion

    #region Internal Implementations

    /// <summary>
    /// Transform the given values.
    /// </summary>
    /// <param name="value">The collection of values to be transformed.</param>
    void IAsyncTransformer.TransformAsync(object value) {
      // The boxed argument must be an object array of at least two items, ordered as the typed
      // parameters.
      Object[] values = ((Object[]) value);
      TransformAsync((TIn1) values[0], (TIn2) values[1]);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Starts the transformation of the given values.
    /// </summary>
    /// <param name="value1">The value to be transformed.</param>
    /// <param name="value2">The auxiliary value to be used in the transformation.</param>
    public abstract void TransformAsync(TIn1 value1, TIn2 value2);

    /// <summary>
    /// Initializes the transformer.
    /// </summary>
    public virtual void Initialize() {
      IsInitialized = true;
    }

    /// <summary>
    /// Call to signal that the transformation process has been completed.
    /// </summary>
    /// <param name="value">The transformed value.</param>
    /// <param name="error">The error which occurred during transformaton.</param>
    protected void OnTransformCompleted(TOut value, Exception error) {
      // The typed handlers are raised before the untyped ones.
      if (_TransformCompleted != null) {
        _TransformCompleted(this, new ResultEventArgs<TOut>(value, error));
      }
      // Raise the internal callback, if any
      if (_TransformCompletedInternal != null) {
        // The untyped handlers get the same value and error, with the value boxed as object.
        _TransformCompletedInternal(this, new ResultEventArgs<object>(value, error));
      }
    }

    #region Public Static Methods

    /// <summary>
    /// Transform the specified values using the specified asynchronous transformer synchronously, and
    /// with the given timeout.
    /// </summary>
    /// <param name="transformer">The asynchronous transformer to use to perform the transformation.</param>
    /// <param name="value1">The value to be transformed.</param>
    /// <param name="value2">The auxiliary value to be used in the transformation.</param>
    /// <param name="timeout">The period of time to wait before timing out.</param>
    /// <returns>The transformed value.</returns>
    public static TOut TransformSynchronously(IAsyncTransformer<TIn1, TIn2, TOut> transformer, TIn1 value1, TIn2 value2, TimeSpan timeout) {
      ResultEventArgs<TOut> result = null;
      EventHandler<ResultEventArgs<TOut>> resultHandler = null;
      // The event starts unsignalled, and only the completion handler or the timeout ends the
      // wait.
      using(ManualResetEvent manualResetEvent = new ManualResetEvent(false)) {
        resultHandler = (s, e) => {
          result = e;
          manualResetEvent.Set();
        };
        // The handler is attached first so that a completion raised during the call below is not
        // lost.
        transformer.TransformCompleted += resultHandler;
        transformer.TransformAsync(value1, value2);
        // When the wait times out, the result becomes a TimeoutException, and a late completion
        // may still overwrite it until the handler is removed.
        if (!manualResetEvent.WaitOne(timeout)) {
          result = new ResultEventArgs<TOut>(default(TOut), new TimeoutException());
        }
        // Detaching here stops later completions from reaching this finished call.
        transformer.TransformCompleted -= resultHandler;
      }

      if (result.Error != null) {
        // The reported error is rethrown as is, which loses its original stack trace.
        throw result.Error;
      }

      return result.Result;
    }

    /// <summary>
    /// Transform the specified values using the specified asynchronous transformer synchronously.
    /// </summary>
    /// <param name="transformer">The asynchronous transformer to use to perform the transformation.</param>
    /// <param name="value1">The value to be transformed.</param>
    /// <param name="value2">The auxiliary value to be used in the transformation.</param>
    /// <returns>The transformed value.</returns>
    public static TOut TransformSynchronously(AsyncTransformer<TIn1, TIn2, TOut> transformer, TIn1 value1, TIn2 value2) {
      // Unlike the overload above, this one takes the concrete base class and waits with no time
      // limit.
      ResultEventArgs<TOut> result = null;
      EventHandler<ResultEventArgs<TOut>> resultHandler = null;
      using(ManualResetEvent manualResetEvent = new ManualResetEvent(false)) {
        resultHandler = (s, e) => {
          result = e;
          manualResetEvent.Set();
        };
        transformer.TransformCompleted += resultHandler;
        transformer.TransformAsync(value1, value2);
        // With no timeout, this call blocks for good if the transformer never raises
        // TransformCompleted.
        manualResetEvent.WaitOne();
        transformer.TransformCompleted -= resultHandler;
      }

      if (result.Error != null) {
        // If the transformer never calls OnTransformCompleted, this line is never reached, because
        // the wait above never returns.
        throw result.Error;
      }

      return result.Result;
    }

    #endregion

    #endregion
  }
}
