/*
 * Gives every index a LazyWeakValueContainer keyed by that index, which reads its item through
 * TryGetItemAt.
 */
namespace System.Collections.Generic
{
    internal abstract class LazyWeakReadOnlyList<T> : LazyReadOnlyList<T> where T : class
    {
        protected override ValueContainerBase<T> CreateValueContainer(int index)
        {
            return new LazyWeakValueContainer<int, T>(index, TryGetItemAt);
        }
    }
}
