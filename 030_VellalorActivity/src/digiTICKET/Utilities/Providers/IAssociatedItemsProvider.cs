/*
 * Declares a ladder of lookup contracts that map one to six inputs, each possibly null, to a
 * sequence of associated results through TryGetItems with a bool return and an out
 * IEnumerable<TOut>. There is no untyped base, so the chain starts at the object-input form, and
 * implementing the six-input interface means implementing seven TryGetItems overloads.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    public interface IAssociatedItemsProvider<TOut>
    {
        bool TryGetItems([CanBeNull] object value, out IEnumerable<TOut> result);
    }

    /// <summary>
    /// TIn1 is contravariant and TOut invariant, so an IAssociatedItemsProvider&lt;object, int&gt;
    /// can be used where IAssociatedItemsProvider&lt;string, int&gt; is expected.
    /// </summary>
    public interface IAssociatedItemsProvider<in TIn1, TOut> : IAssociatedItemsProvider<TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value, out IEnumerable<TOut> result);
    }

    /// <summary>
    /// Each wider form passes its leading input types to its base, so an
    /// IAssociatedItemsProvider&lt;A, B, R&gt; must also serve TryGetItems(A, out
    /// IEnumerable&lt;R&gt;).
    /// </summary>
    public interface IAssociatedItemsProvider<in TIn1, in TIn2, TOut> : IAssociatedItemsProvider<TIn1, TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, out IEnumerable<TOut> result);
    }

    public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, TOut> :
        IAssociatedItemsProvider<TIn1, TIn2, TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, out IEnumerable<TOut> result);
    }

    public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, in TIn4, TOut> :
        IAssociatedItemsProvider<TIn1, TIn2, TIn3, TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                         [CanBeNull] TIn4 value4, out IEnumerable<TOut> result);
    }

    public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut> :
        IAssociatedItemsProvider<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                         [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, out IEnumerable<TOut> result);
    }

    public interface IAssociatedItemsProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut> :
        IAssociatedItemsProvider<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        bool TryGetItems([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                         [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6,
                         out IEnumerable<TOut> result);
    }
}
