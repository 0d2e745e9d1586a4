/*
 * Looks up a sequence of items for six inputs, any of which may be null. Through inheritance, an
 * implementer must also serve every shorter input list, down to the object-input base.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut> : IAssociatedItemsProvider<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
  {
    bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, out IEnumerable<TOut> result);
  }
}
