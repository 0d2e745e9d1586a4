/*
 * Roots a chain of lookup interfaces where TryGetItem maps inputs to an associated item, returning
 * success as a bool and the item through an out parameter. Each level adds one input, with
 * contravariant inputs, and inherits every lower level.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IAssociatedItemProvider
  {
    bool TryGetItem([CanBeNull] Object value, out Object result);
  }

  /// <summary>
  /// The typed-result level still takes an object input, bridging the untyped root and the
  /// typed-input levels.
  /// </summary>
  public interface IAssociatedItemProvider<TOut> : IAssociatedItemProvider
  {
    bool TryGetItem([CanBeNull] Object value, out TOut result);
  }

  public interface IAssociatedItemProvider<in TIn, TOut> : IAssociatedItemProvider<TOut>
  {
    bool TryGetItem([CanBeNull] TIn value, out TOut result);
  }

  public interface IAssociatedItemProvider<in TIn1, in TIn2, TOut> : IAssociatedItemProvider<TIn1, TOut>
  {
    bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, out TOut result);
  }

  public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, TOut> : IAssociatedItemProvider<TIn1, TIn2, TOut>
  {
    bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, out TOut result);
  }
}
