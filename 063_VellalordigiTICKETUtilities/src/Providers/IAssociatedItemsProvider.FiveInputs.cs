/*
 * Looks up a sequence of items for five inputs, any of which may be null, extending the four-input
 * form. Success comes back as a bool and the items through an out enumerable.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut> : IAssociatedItemsProvider<TIn1, TIn2, TIn3, TIn4, TOut>
  {
    bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, out IEnumerable<TOut> result);
  }
}
