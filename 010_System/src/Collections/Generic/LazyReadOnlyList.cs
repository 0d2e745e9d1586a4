/*
 * Exposes the lazily filled collection by index.
 */
namespace System.Collections.Generic
{
    internal abstract class LazyReadOnlyList<T> : LazyReadOnlyCollection<T>
        , IReadOnlyList<T>
    {
        public virtual T this[int index]
        {
            get
            {
                T retval;
                // Past the end this returns default(T) instead of throwing; a negative index
                // throws from TryGetItem.
                this.TryGetItem(index, out retval);
                return retval;
            }
        }
    }
}
