using System;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
  /// <summary>
  /// Same contract as the five-value endpoint with a sixth value; the wait handle and callbacks
  /// still follow the values, so callers adding a value keep that order.
  /// </summary>
  public interface IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6> : IEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6>, IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6>, IConnection
  {
    /// <summary>
    ///   Sends parameter values.
    /// </summary>
    /// <param name="value1">The value 1.</param>
    /// <param name="value2">The value 2.</param>
    /// <param name="value3">The value 3.</param>
    /// <param name="value4">The value 4.</param>
    /// <param name="value5">The value 5.</param>
    /// <param name="value6">The value 6.</param>
    /// <param name="waitHandle">The wait handle.</param>
    /// <param name="onSuccess">The on success callback.</param>
    /// <param name="onFailure">The on failure callback.</param>
    /// <exception cref="ArgumentNullException"><paramref name="waitHandle"/> is <see langword="null"/>.</exception>
    void SendThen(
      TIn1 value1, 
      TIn2 value2, 
      TIn3 value3, 
      TIn4 value4, 
      TIn5 value5,
      TIn6 value6, 
      WaitHandle waitHandle,
      Action onSuccess,
      Action<Exception> onFailure);
  }
}
