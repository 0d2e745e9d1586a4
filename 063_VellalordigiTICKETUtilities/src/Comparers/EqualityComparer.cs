namespace Vellalor.digiTICKET.Utilities.Comparers
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Reflection;


    #endregion

    /// <summary>
    /// Defines the <see cref="EqualityComparer" />.
    /// </summary>
    public static class EqualityComparer
    {
        #region Fields

        /// <summary>
        /// Defines the _CachedComparers.
        /// </summary>
        private static ConcurrentDictionary<Type, IEqualityComparer> _CachedComparers =
            new ConcurrentDictionary<Type, IEqualityComparer>();

        #endregion

        #region Methods

        /// <summary>
        /// Creates an object that compares for equality two objects using the specified comparer.
        /// </summary>
        /// <param name="comparer">The comparer<see cref="IComparer"/>.</param>
        /// <returns>The <see cref="IEqualityComparer"/>.</returns>
        public static IEqualityComparer Create(IComparer comparer)
        {
            return new ComparerEqualityComparer(comparer);
        }

        /// <summary>
        /// Creates an object that compares for equality two objects using the specified comparer.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="comparer">The comparer<see cref="IComparer{T}"/>.</param>
        /// <returns>The <see cref="IEqualityComparer{T}"/>.</returns>
        public static IEqualityComparer<T> Create<T>(IComparer<T> comparer)
        {
            return new ComparerEqualityComparer<T>(comparer);
        }

        /// <summary>
        /// Gets the default comparer for a type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>The <see cref="IEqualityComparer"/>.</returns>
        public static IEqualityComparer GetDefault<T>()
        {
            return GetDefault(typeof(T));
        }

        /// <summary>
        /// Gets the default comparer for a type.
        /// </summary>
        /// <param name="value">The value<see cref="Type"/>.</param>
        /// <returns>The <see cref="IEqualityComparer"/>.</returns>
        public static IEqualityComparer GetDefault(Type value)
        {
            // Comparers are built once per type and cached; with concurrent first calls,
            // CreateDefault may run more than once, but only one result is kept.
            return _CachedComparers.GetOrAdd(value, CreateDefault);
        }

        /// <summary>
        /// The CreateDefault.
        /// </summary>
        /// <param name="value">The value<see cref="Type"/>.</param>
        /// <returns>The <see cref="IEqualityComparer"/>.</returns>
        private static IEqualityComparer CreateDefault(Type value)
        {
            IEqualityComparer comparer;
            // The order of these checks matters: exact object first, then arrays, then other
            // sequences, because arrays are also IEnumerable.
            if (value == typeof(object))
            {
                comparer = new ObjectEqualityComparer();
            }
            else if (value.IsArray)
            {
                Type elementType = value.GetElementType();
                // Object arrays use the non-generic comparer, and other element types get a closed
                // ArrayComparer built through reflection.
                comparer = elementType == typeof(object)
                    ? new ArrayComparer()
                    : (IEqualityComparer)typeof(ArrayComparer<>).MakeGenericType(elementType)
                        .CreateInstance();
            }
            else if (value != typeof(string) && typeof(IEnumerable).IsAssignableFrom(value))
            {
                Type itemType;
                // Only a sequence whose item type can be found gets the typed comparer; otherwise
                // the untyped comparer is used.
                if (value.TryGetGenericEnumerableItemType(out itemType))
                {
                    comparer = (IEqualityComparer)
                        typeof(EnumerableComparer<>).MakeGenericType(itemType).CreateInstance();
                }
                else
                {
                    comparer = new EnumerableComparer();
                }
            }
            else
            {
                // This reads EqualityComparer<T>.Default through reflection because the type is
                // only known at run time.
                PropertyInfo staticProperty = typeof(System.Collections.Generic.EqualityComparer<>)
                    .MakeGenericType(value)
                    .GetProperty("Default", BindingFlags.Public | BindingFlags.Static);
                comparer = staticProperty.GetValue<IEqualityComparer>((object)null, (object[])null);
            }

            return comparer;
        }

        #endregion
    }
}
