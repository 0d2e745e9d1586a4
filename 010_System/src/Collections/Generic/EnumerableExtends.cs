using System.Collections;
using System.Linq;

namespace System.Collections.Generic
{
    /// <summary>
    ///     Extensions for standard dotnet IEnumerable
    /// </summary>
    internal static class EnumerableExtends
    {
        #region read only lists

        /// <summary>
        ///     Converts an IList<T> into a ReadOnlyList<T>
        /// </summary>
        public static IReadOnlyList<T> AsReadOnlyList<T>(this IList<T> source)
        {
            // Copies the list through ToArray like the IEnumerable overload. It exists so that
            // IList arguments bind here.
            return new ReadOnlyList<T>(source);
        }

        /// <summary>
        ///     Converts an IEnumerable<T> into a ReadOnlyList<T>
        /// </summary>
        public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source)
        {
            return new ReadOnlyList<T>(source);
        }

        #endregion read only lists

        #region ReadOnlyList<T>

        /// <summary>
        ///     A read only list for values out of collections
        /// </summary>
        /// <typeparam name="T"> </typeparam>
        private class ReadOnlyList<T> : IReadOnlyList<T>
        {
            private IList<T> _InternalCollection;

            public ReadOnlyList(IEnumerable<T> source)
            {
                // ToArray snapshots the source, so later changes to it are not seen. A null source
                // throws ArgumentNullException from ToArray.
                _InternalCollection = source.ToArray();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _InternalCollection.GetEnumerator();
            }

            public int Count
            {
                get { return _InternalCollection.Count; }
            }

            public T this[int index]
            {
                get { return _InternalCollection[index]; }
            }
        }

        #endregion ReadOnlyList<T>

        /// <summary>
        ///     Converts a generic enumerator from one type to another, where the types must be the same
        ///     type but cannot be cast using implicit casting.
        /// </summary>
        /// <typeparam name="TIn"> The source enumerable type </typeparam>
        /// <typeparam name="TOut"> The type enumerable type </typeparam>
        /// <param name="source"> The source enumerable </param>
        /// <returns> An enumerable that has recast the items in the source enumerator to the output type </returns>
        /// <remarks>
        ///     There is no additional memory cost, although each loop will be subject to a cast in TOut (since the
        ///     cast cannot be implicit).
        /// </remarks>
        public static IEnumerator<TOut> Cast<TIn, TOut>(this IEnumerator<TIn> source) where TIn : TOut
        {
            // The constraint TIn : TOut means the cast in Current always succeeds. Disposing the
            // result also disposes source.
            return new CastingEnumerator<TIn, TOut>(source);
        }

        /// <summary>
        ///     Extension to provide equality for collections of items that are also IEquatable
        /// </summary>
        /// <typeparam name="T"> Item type </typeparam>
        /// <param name="source"> Collection to compare to </param>
        /// <param name="target"> Collection to compare to the source </param>
        /// <returns> True if the contents of both collections are equal, false otherwise </returns>
        /// <remarks>
        ///     Used to get around the lack of IComparable in Collections. Note that the lack
        ///     of IComparable for colelctions is resolved in newer versions of the framework.
        /// </remarks>
        public static bool EquatableItemsEquals<T>(this IEnumerable<T> source, IEnumerable<T> target) where T : IEquatable<T>
        {
            // A null source throws, but a null target only returns false.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                return false;
            }

            using (var items = source.GetEnumerator())
            using (var toItems = target.GetEnumerator())
            {
                // Both enumerators are advanced on every pass, so a length difference is found at
                // the first position where one ends. Example: [1,2] against [1,2,3] matches twice
                // and then returns false on the third pass. Two empty sequences return true.
                while (true)
                {
                    var hasItems = items.MoveNext();
                    var hasToItems = toItems.MoveNext();

                    if (hasItems != hasToItems)
                    {
                        // One collection was longer than the other.
                        return false;
                    }

                    if (!hasItems)
                    {
                        // Both collections have exhausted at the same time, this
                        // is a good result.
                        return true;
                    }

                    // Uses IEquatable<T>.Equals on the source item when it is not null.
                    if (items.Current == null ? toItems.Current != null : !items.Current.Equals(toItems.Current))
                    {
                        // Items don't match.
                        return false;
                    }
                }
            }
        }

        #region CastingEnumerator<TIn, TOut>

        /// <summary>
        ///     Enumerator to provide access to an instance of one type as another type where the
        ///     instance could not be implicitly cast.
        /// </summary>
        /// <typeparam name="TIn"> Source enumerator </typeparam>
        /// <typeparam name="TOut"> Destination type </typeparam>
        private class CastingEnumerator<TIn, TOut> : IEnumerator<TOut> where TIn : TOut
        {
            private readonly IEnumerator<TIn> _SourceEnumerator;

            public CastingEnumerator(IEnumerator<TIn> sourceEnumerator)
            {
                _SourceEnumerator = sourceEnumerator;
            }

            public void Dispose()
            {
                // The wrapper owns the source enumerator: disposing it disposes the source.
                _SourceEnumerator.Dispose();
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return _SourceEnumerator.MoveNext();
            }

            public void Reset()
            {
                // Forwards to the source, so the result depends on whether the source supports
                // Reset.
                _SourceEnumerator.Reset();
            }

            public TOut Current
            {
                get { return (TOut) _SourceEnumerator.Current; }
            }
        }

        #endregion CastingEnumerator<TIn, TOut>
    }
}
