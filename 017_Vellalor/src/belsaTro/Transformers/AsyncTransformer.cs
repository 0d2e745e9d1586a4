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
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class AsyncTransformer<TIn1, TOut> : IAsyncTransformer<TIn1, TOut>, IAsyncTransformer {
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
    /// Transform the given value.
    /// </summary>
    /// <param name="value">The value to be transformed.</param>
    void IAsyncTransformer.TransformAsync(object value) {
      // A value of another type fails this cast with InvalidCastException; a null passes only when
      // TIn1 is a reference or nullable type.
      TransformAsync((TIn1) value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Starts the transformation of the given value.
    /// </summary>
    /// <param name="value">The value to be transformed.</param>
    public abstract void TransformAsync(TIn1 value);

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
    /// <param name="error">The error which occurred during transformation.</param>
    protected void OnTransformCompleted(TOut value, Exception error) {
      // Raise the public callback, if any
      if (_TransformCompleted != null) {
        // The typed handlers run before the untyped ones, and both run on whatever thread the
        // derived class calls this from.
        _TransformCompleted(this, new ResultEventArgs<TOut>(value, error));
      }
      // Raise the internal callback, if any
      if (_TransformCompletedInternal != null) {
        // The same result is passed again as object, so untyped listeners see the value boxed when
        // TOut is a value type.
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
    /// <param name="timeout">The period of time to wait before timing out.</param>
    /// <returns>The transformed value.</returns>
    public static TOut TransformSynchronously(IAsyncTransformer<TIn1, TOut> transformer, TIn1 value1, TimeSpan timeout) {
      ResultEventArgs<TOut> result = null;
      EventHandler<ResultEventArgs<TOut>> resultHandler = null;
      // The event is created unsignalled, so the wait below blocks until a handler sets it or the
      // timeout elapses.
      using(ManualResetEvent manualResetEvent = new ManualResetEvent(false)) {
        resultHandler = (s, e) => {
          result = e;
          manualResetEvent.Set();
        };
        // Subscribing before starting the work means a transformer that completes at once, on this
        // thread, still reaches the handler.
        transformer.TransformCompleted += resultHandler;
        transformer.TransformAsync(value1);
        // On timeout a TimeoutException result replaces any result, so a completion that arrives
        // before the handler is removed can overwrite it.
        if (!manualResetEvent.WaitOne(timeout)) {
          result = new ResultEventArgs<TOut>(default(TOut), new TimeoutException());
        }
        // Removing the handler keeps later completions from reaching this call once it has
        // returned.
        transformer.TransformCompleted -= resultHandler;
      }

      if (result.Error != null) {
        // Rethrowing here resets the stack trace of the exception reported by the transformer.
        throw result.Error;
      }

      return result.Result;
    }

    #endregion

    #endregion
  }
}
