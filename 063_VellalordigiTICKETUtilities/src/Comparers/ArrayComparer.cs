namespace Vellalor.digiTICKET.Utilities.Comparers {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    /// <summary>
    /// A comparer that compares two arrays.
    /// </summary>
    /// <typeparam name="T">The element type</typeparam>
    /// <remarks>
    /// This comparer cares about sequence.
    /// </remarks>
    public class ArrayComparer<T> : EqualityComparer<T[]> {

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        /// <param name="x">The first object  of type <paramref name="T"/> to compare.</param><param name="y">The second object of type <paramref name="T"/> to compare.</param>
        public override bool Equals(T[] x, T[] y) {
            // Instance equality always compares in order, using the element comparer given to the
            // constructor.
            return ListComparer<T>.IsEqual(x, y, _ElementComparer, false);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public override int GetHashCode(T[] obj) {
            if (obj == null)
            { throw new ArgumentNullException("obj"); }
            // The hash is derived from the elements in order, using the element comparer.
            return HashCodeHelper.GetHashCode(obj, _ElementComparer);
        }

        private readonly IEqualityComparer<T> _ElementComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayComparer{T}"/> class.
        /// </summary>
        /// <param name="elementComparer">An element comparer.</param>
        public ArrayComparer(IEqualityComparer<T> elementComparer) {
            this._ElementComparer = elementComparer;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayComparer{T}"/> class.
        /// </summary>
        public ArrayComparer() : this(EqualityComparer<T>.Default) { }

        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(T[] x, T[] y) {
            // The static overloads ignore any instance comparer and pass the arrays through as
            // lists.
            return ListComparer<T>.IsEqual(x, y);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(T[] x, T[] y, bool ignoreSequence) {
            return ListComparer<T>.IsEqual(x, y, ignoreSequence);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(T[] x, T[] y, IEqualityComparer<T> itemComparer) {
            return ListComparer<T>.IsEqual(x, y, itemComparer);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(T[] x, T[] y, IEqualityComparer<T> itemComparer, bool ignoreSequence) {
            return ListComparer<T>.IsEqual(x, y, itemComparer, ignoreSequence);
        }
    }


    /// <summary>
    /// A comparer that compares two arrays.
    /// </summary>
    /// <remarks>
    /// This comparer cares about sequence.
    /// </remarks>
    public class ArrayComparer : EqualityComparer<Array> {
        /// <summary>
        /// Gets the default comparer for this type
        /// </summary>
        public new static readonly ArrayComparer Default = new ArrayComparer();

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        /// <param name="x">The first object  of type <paramref name="T"/> to compare.</param><param name="y">The second object of type <paramref name="T"/> to compare.</param>
        public override bool Equals(Array x, Array y) {
            // Ordered comparison of the arrays as lists, using the non-generic element comparer.
            return ListComparer.IsEqual(x, y, _ElementComparer, false);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public override int GetHashCode(Array obj) {
            if (obj == null)
            { throw new ArgumentNullException("obj"); }
            // The hash is derived from the elements in order, using the element comparer.
            int hash = 17;
            foreach (object item in obj) {
                hash = unchecked(hash * 31 + (item == null ? 0 : _ElementComparer.GetHashCode(item)));
            }
            return hash;
        }

        private readonly IEqualityComparer _ElementComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayComparer"/> class.
        /// </summary>
        /// <param name="elementComparer">An element comparer.</param>
        public ArrayComparer(IEqualityComparer elementComparer) {
            this._ElementComparer = elementComparer;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayComparer"/> class.
        /// </summary>
        public ArrayComparer() : this(new ObjectEqualityComparer()) { }

        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(Array x, Array y) {
            return ListComparer.IsEqual(x, y);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(Array x, Array y, bool ignoreSequence) {
            return ListComparer.IsEqual(x, y, ignoreSequence);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(Array x, Array y, IEqualityComparer itemComparer) {
            return ListComparer.IsEqual(x, y, itemComparer);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="x">The first list.</param>
        /// <param name="y">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(Array x, Array y, IEqualityComparer itemComparer, bool ignoreSequence) {
            return ListComparer.IsEqual(x, y, itemComparer, ignoreSequence);
        }
    }
}
