/*
 * Overrides the container factory so each index gets a LazyWeakValueContainer keyed by that index
 * and filled through TryGetItemAt.
 */
namespace System.Collections.Generic
{
    internal abstract class LazyWeakReadOnlyList<T> : LazyReadOnlyList<T>
    {
        protected override ValueContainerBase<T> CreateValueContainer(Int32 index) { return new LazyWeakValueContainer<Int32, T>(index, TryGetItemAt); }
    }
}
