namespace Vellalor.digiTICKET.Utilities.Comparers
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Defines the <see cref="ComparerEqualityComparer{T}" />.
    /// </summary>
    /// <typeparam name="T">.</typeparam>
    /// <seealso cref="IEqualityComparer{T}" />
    /// <seealso cref="IEqualityComparer" />
    internal class ComparerEqualityComparer<T> : IEqualityComparer<T>, IEqualityComparer, IComparer<T>, IComparer
    {
        #region Fields

        /// <summary>
        /// Defines the _Comparer.
        /// </summary>
        private readonly IComparer<T> _Comparer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparerEqualityComparer{T}"/> class.
        /// </summary>
        /// <param name="comparer">The comparer<see cref="IComparer{T}"/>.</param>
        internal ComparerEqualityComparer(IComparer<T> comparer)
        {
            // The comparer is stored without a null check, so a null comparer only fails when a
            // comparison is first made.
            _Comparer = comparer;
        }

        #endregion

        #region IComparer

        /// <summary>
        /// The Compare.
        /// </summary>
        /// <param name="x">The x<see cref="object"/>.</param>
        /// <param name="y">The y<see cref="object"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int IComparer.Compare(object x, object y)
        {
            // The casts throw InvalidCastException for objects that are not T, and a null x or y
            // throws for a value-type T.
            return _Comparer.Compare((T)x, (T)y);
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>The <see cref="int"/>.</returns>
        int IComparer<T>.Compare(T x, T y)
        {
            return _Comparer.Compare(x, y);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IEqualityComparer.Equals(object x, object y)
        {
            // Equality here means the wrapped comparer returns zero, so values the comparer ranks
            // the same, for example under a case-insensitive ordering, count as equal.
            return _Comparer.Compare((T)x, (T)y) == 0;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="object"/>  for which a hash code is to be returned.</param>
        /// <returns>The <see cref="int"/>.</returns>
        /// <exception cref="NotSupportedException"></exception>
        int IEqualityComparer.GetHashCode(object obj)
        {
            // A hash that agrees with an arbitrary ordering cannot be derived, so this comparer is
            // unusable with hash-based collections such as Dictionary or HashSet.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <typeparamref name="T" /> to compare.</param>
        /// <param name="y">The second object of type <typeparamref name="T" /> to compare.</param>
        /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
        bool IEqualityComparer<T>.Equals(T x, T y)
        {
            // The result is only as consistent as the wrapped comparer's zero result.
            return _Comparer.Compare(x, y) == 0;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        /// <exception cref="NotSupportedException"></exception>
        int IEqualityComparer<T>.GetHashCode(T obj)
        {
            // Same limit as the non-generic GetHashCode: use this comparer only for pairwise
            // equality checks.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Defines the <see cref="ComparerEqualityComparer" />.
    /// </summary>
    /// <seealso cref="IEqualityComparer" />
    /// <seealso cref="IComparer" />
    internal class ComparerEqualityComparer : IEqualityComparer, IComparer
    {
        #region Fields

        /// <summary>
        /// Defines the _Comparer.
        /// </summary>
        private readonly IComparer _Comparer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparerEqualityComparer"/> class.
        /// </summary>
        /// <param name="comparer">The comparer<see cref="IComparer"/>.</param>
        internal ComparerEqualityComparer(IComparer comparer)
        {
            // As with the generic form, there is no null check here.
            _Comparer = comparer;
        }

        #endregion

        #region IComparer

        /// <summary>
        /// Compares the specified objects.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// Value Condition Less than zero<paramref name="x" /> is less than <paramref name="y" /> Zero <paramref name="x" />
        /// equals <paramref name="y" /> Greater than zero
        /// <paramref name="x" /> is greater than <paramref name="y" />.
        /// </returns>
        int IComparer.Compare(object x, object y)
        {
            return _Comparer.Compare(x, y);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
        bool IEqualityComparer.Equals(object x, object y)
        {
            // This equality rests fully on the wrapped comparer returning zero.
            return _Comparer.Compare(x, y) == 0;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        /// <exception cref="NotSupportedException"></exception>
        int IEqualityComparer.GetHashCode(object obj)
        {
            // Hashing is unsupported because ordering alone gives no hash that matches this
            // equality.
            throw new NotSupportedException();
        }

        #endregion
    }
}
