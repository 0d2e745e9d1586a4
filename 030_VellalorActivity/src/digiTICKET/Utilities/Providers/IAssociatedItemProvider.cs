/*
 * Declares a ladder of lookup contracts that map one to six inputs, each possibly null, to an
 * associated result through TryGetItem with a bool return and an out value. Each arity inherits
 * the one below, so implementing the six-input interface means implementing all eight TryGetItem
 * overloads, down to the object-only one.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    public interface IAssociatedItemProvider
    {
        bool TryGetItem([CanBeNull] object value, out object result);
    }

    public interface IAssociatedItemProvider<TOut> : IAssociatedItemProvider
    {
        bool TryGetItem([CanBeNull] object value, out TOut result);
    }

    /// <summary>
    /// TIn is contravariant but TOut is not, so an IAssociatedItemProvider&lt;object, int&gt; can
    /// stand in for IAssociatedItemProvider&lt;string, int&gt;, while the result type must match
    /// exactly.
    /// </summary>
    public interface IAssociatedItemProvider<in TIn, TOut> : IAssociatedItemProvider<TOut>
    {
        bool TryGetItem([CanBeNull] TIn value, out TOut result);
    }

    /// <summary>
    /// Inheriting with TIn1 reuses the first input type, so an IAssociatedItemProvider&lt;A, B,
    /// R&gt; must also answer TryGetItem(A, out R) for A alone.
    /// </summary>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, TOut> : IAssociatedItemProvider<TIn1, TOut>
    {
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, out TOut result);
    }

    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, TOut> : IAssociatedItemProvider<TIn1, TIn2, TOut>
    {
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, out TOut result);
    }

    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, TOut> :
        IAssociatedItemProvider<TIn1, TIn2, TIn3, TOut>
    {
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                        [CanBeNull] TIn4 value4, out TOut result);
    }

    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut> :
        IAssociatedItemProvider<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                        [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, out TOut result);
    }

    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut> :
        IAssociatedItemProvider<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3,
                        [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, out TOut result);
    }
}
