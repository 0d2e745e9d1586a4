/*
 * Looks up an item for four inputs, any of which may be null, extending the three-input form of
 * the chain.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, TOut> : IAssociatedItemProvider<TIn1, TIn2, TIn3, TOut>
  {
    bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, out TOut result);
  }
}
