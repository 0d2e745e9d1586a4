/*
 * Roots a chain of lookup interfaces where TryGetItems maps inputs to a sequence of items. It
 * reports success as a bool and gives the items through an out IEnumerable<TOut>. Each level adds
 * one contravariant input and inherits the lower levels.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  /// <summary>
  /// Unlike the single-item chain, this root is already generic in TOut and takes an object input;
  /// there is no untyped base.
  /// </summary>
  public interface IAssociatedItemsProvider<TOut>
  {
    bool TryGetItems([CanBeNull] object value, out IEnumerable<TOut> result);
  }

  public interface IAssociatedItemsProvider<in TIn1, TOut> : IAssociatedItemsProvider<TOut>
  {
    bool TryGetItems([CanBeNull] TIn1 value, out IEnumerable<TOut> result);
  }

  public interface IAssociatedItemsProvider<in TIn1, in TIn2, TOut> : IAssociatedItemsProvider<TIn1, TOut>
  {
    bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, out IEnumerable<TOut> result);
  }

  public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, TOut> : IAssociatedItemsProvider<TIn1, TIn2, TOut>
  {
    bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, out IEnumerable<TOut> result);
  }
}
