/*
 * Looks up an item for five inputs, any of which may be null. It extends the four-input form, so
 * an implementer must also serve every shorter input list down to one object.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut> : IAssociatedItemProvider<TIn1, TIn2, TIn3, TIn4, TOut>
  {
    bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, out TOut result);
  }
}
