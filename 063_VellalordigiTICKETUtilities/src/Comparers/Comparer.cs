namespace Vellalor.digiTICKET.Utilities.Comparers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Provides a static factory class for writing wrapped comparers.
    /// </summary>
    /// <remarks>
    /// To avoid confusion with native comparers, the wrapped comparer will always throw a <see cref="NotSupportedException"/>
    /// should the user attempt an operation typical for hash table ordering (such as calling <see cref="IEqualityComparer&lt;T&gt;.GetHashCode"/>
    /// on <see cref="IEqualityComparer&lt;T&gt;"/> implementors).
    /// </remarks>
    public static class Comparer
    {
        /// <summary>
        /// Settles the null and same-reference cases: null sorts first and two nulls are equal. It
        /// returns true only when both values are non-null, distinct objects that still need a real
        /// comparison, and in that case result is 0.
        /// </summary>
        public static Boolean TryValidateParameters<T>(T x, T y, out Int32 result)
        {
            var checkType = false;

            Boolean xNull = Object.Equals(x, null), yNull = Object.Equals(y, null);
            if (xNull && yNull)
                result = 0;
            else if (xNull)
                result = -1;
            else if (yNull)
                result = 1;
            else if (Object.ReferenceEquals(x, y))
                result = 0;
            else
            {
                checkType = true;
                result = 0;
            }

            return checkType;
        }

        /// <summary>
        /// Creates a wrapped comparer that can be used to do sorting on a sorting collection.
        /// </summary>
        /// <typeparam name="T">The type of the objects to compare.</typeparam>
        /// <param name="comparer">The typeless comparer to wrap.</param>
        /// <returns>A comparer object to use in sorting collections.</returns>
        public static IComparer<T> Create<T>(IComparer comparer)
        {
            return new WrappedComparer<T>(comparer);
        }

        /// <summary>
        /// Creates a wrapped comparer that can be used to do sorting on a sorting collection.
        /// </summary>
        /// <typeparam name="T">The type of the objects to compare.</typeparam>
        /// <param name="comparer">The typed comparer to wrap.</param>
        /// <returns>A comparer object to use in sorting collections.</returns>
        public static IComparer<T> Create<T>(IComparer<T> comparer)
        {
            return new WrappedComparer<T>(comparer);
        }

        /// <summary>
        /// Exposes one comparer through both the typed and the untyped interfaces. Equality is
        /// derived from Compare returning 0, and hashing is unsupported, so this cannot key a hash
        /// table.
        /// </summary>
        internal sealed class WrappedComparer<T> : IComparer<T>, IComparer, IEqualityComparer<T>, IEqualityComparer
        {
            #region Fields (2)

            private IComparer<T> _TypedComparer;
            private IComparer _ObjectComparer;

            #endregion Fields

            #region Constructors (2)

            internal WrappedComparer(IComparer<T> typedComparer)
            {
                this._TypedComparer = typedComparer;
                this._ObjectComparer = new AsObjectComparer(typedComparer);
            }

            internal WrappedComparer(IComparer objectComparer)
            {
                this._TypedComparer = new AsTypedComparer(objectComparer);
                this._ObjectComparer = objectComparer;
            }

            #endregion Constructors

            #region Methods (4)

            // Private Classes (2) 

            private class AsTypedComparer : IComparer<T>
            {
                #region Fields (1)

                private IComparer _Comparer;

                #endregion Fields

                #region Constructors (1)

                public AsTypedComparer(IComparer comparer)
                {
                    this._Comparer = comparer;
                }

                #endregion Constructors

                #region Methods (1)

                // Public Methods (1) 

                public int Compare(T x, T y)
                {
                    // Boxes value-type T into the untyped comparer.
                    return this._Comparer.Compare(x, y);
                }

                #endregion Methods
            }

            private class AsObjectComparer : IComparer
            {
                #region Fields (1)

                private IComparer<T> _Comparer;

                #endregion Fields

                #region Constructors (1)

                public AsObjectComparer(IComparer<T> comparer)
                {
                    this._Comparer = comparer;
                }

                #endregion Constructors

                #region Methods (1)

                // Public Methods (1) 

                public int Compare(object x, object y)
                {
                    // A value that is not a T, null included, is compared as default(T) rather
                    // than rejected. Two non-T values therefore compare equal.
                    return this._Comparer.Compare(x is T ? (T)x : default(T), y is T ? (T)y : default(T));
                }

                #endregion Methods
            }
            // Explicit interface methods for interface 'System.Collections.IComparer' (1)

            int IComparer.Compare(Object x, Object y)
            {
                return this._ObjectComparer.Compare(x, y);
            }
            // Explicit interface methods for interface 'System.Collections.Generic.IComparer<T>' (1)

            int IComparer<T>.Compare(T x, T y)
            {
                return this._TypedComparer.Compare(x, y);
            }
            // Explicit interface methods for interface 'System.Collections.IEqualityComparer' (2)

            Boolean IEqualityComparer.Equals(Object x, Object y)
            {
                return this._ObjectComparer.Compare(x, y) == 0;
            }

            public int GetHashCode(object obj)
            {
                throw new NotSupportedException();
            }
            // Explicit interface methods for interface 'System.Collections.Generic.IEqualityComparer<T>' (2)

            Boolean IEqualityComparer<T>.Equals(T x, T y)
            {
                return this._TypedComparer.Compare(x, y) == 0;
            }

             int IEqualityComparer<T>.GetHashCode(T obj)
            {
                throw new NotSupportedException();
            }
            #endregion Methods
        }
    }

}
