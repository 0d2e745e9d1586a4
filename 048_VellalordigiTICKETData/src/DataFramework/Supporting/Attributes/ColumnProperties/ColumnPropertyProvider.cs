/*
 * Turns an entity type into its ordered list of column descriptors. It reflects over the public
 * instance properties, keeps those carrying a ColumnAttribute (inherited attributes included), and
 * picks a descriptor class from the attribute's kind. The list for each type is built once, turned
 * into an array and cached under a lock, so the shared Default instance returns the same
 * descriptors on every later lookup. Ordinals count only the properties that produce a column, in
 * the order reflection returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    /// <summary>
    /// The columns of an entity type: its public properties marked with a column attribute, each
    /// described by the column property for its kind of key or collection. Built once per type.
    /// </summary>
    public class ColumnPropertyProvider : AssociatedItemProviderBase<Type, IEnumerable<IColumnProperty>>
    {
        /// <summary>
        /// Shared instance; Table's key lookups go through it.
        /// </summary>
        private static readonly ColumnPropertyProvider _Default = new ColumnPropertyProvider();
        /// <summary>
        /// Keyed by entity type; this class only ever adds entries.
        /// </summary>
        private readonly IDictionary<Type, IColumnProperty[]> _Cache = new Dictionary<Type, IColumnProperty[]>();

        public static ColumnPropertyProvider Default
        {
            get { return _Default; }
        }

        protected override bool TryGetValue(Type value, out IEnumerable<IColumnProperty> result)
        {
            result = null;
            // A null type yields false and no columns rather than an exception.
            if (value == null) return false;

            IColumnProperty[] columns;
            lock (_Cache)
            {
                // Create is lazy, so ToArray runs all the reflection inside the lock, and two
                // threads asking for the same type end up sharing one array.
                if (!_Cache.TryGetValue(value, out columns))
                    _Cache[value] = columns = Create(value).ToArray();
            }
            result = columns;
            return true;
        }

        private static IEnumerable<IColumnProperty> Create(Type type)
        {
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // A derived entity (an officer is a user is a person) keeps its base rows' keys too;
            // its own, most derived one is the primary key and the others are plain keys.
            var primaryKey = properties.Where(x => Attribute.IsDefined(x, typeof(PrimaryKeyColumnAttribute), true))
                .OrderByDescending(x => GetDepth(x.DeclaringType)).FirstOrDefault();
            // Ordinal counts columns only: skipped properties don't advance it, so the first
            // column gets 0 even if plain properties come before it.
            var ordinal = 0;
            foreach (var property in properties)
            {
                // Passing true also finds the attribute when it is declared on an overridden
                // member.
                var column = (ColumnAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnAttribute), true);
                if (column == null) continue;

                Type itemType;
                // The order of these tests matters because attribute classes derive from one
                // another (ForeignKeyColumnAttribute from KeyColumnAttribute). The specific kinds
                // must be tested before KeyColumnAttribute, and the collection test comes after
                // every key kind.
                if (column is PrimaryKeyColumnAttribute && property != primaryKey)
                    yield return new KeyColumnProperty(ordinal, property, (KeyColumnAttribute)column);
                else if (column is PrimaryKeyColumnAttribute)
                    yield return new PrimaryKeyColumnProperty(ordinal, property, (PrimaryKeyColumnAttribute)column);
                else if (column is AltPrimaryKeyColumnAttribute)
                    yield return new AltPrimaryKeyColumnProperty(ordinal, property, (AltPrimaryKeyColumnAttribute)column);
                else if (column is KeyColumnAttribute)
                    yield return new KeyColumnProperty(ordinal, property, (KeyColumnAttribute)column);
                else if (column is CoreColumnAttribute)
                    yield return new CoreColumnProperty(ordinal, type, property, (CoreColumnAttribute)column);
                else if (TryGetCollectionItemType(property.PropertyType, out itemType))
                    yield return new DataFrameworkCollectionColumnProperty(ordinal, property, column, itemType);
                else
                    yield return new ColumnProperty(ordinal, property, column);
                ordinal++;
            }
        }

        /// <summary>
        /// Counts the type and each of its ancestors. Object gives 1, and a class derived straight
        /// from object gives 2, so a larger depth means a more derived declaring type.
        /// </summary>
        private static int GetDepth(Type type)
        {
            var result = 0;
            for (; type != null; type = type.BaseType) result++;
            return result;
        }

        private static bool TryGetCollectionItemType(Type type, out Type itemType)
        {
            // Checks every implemented interface, plus the type itself when it is an interface,
            // for an ICollection<T> whose T implements IDataFramework. For example, List<E> with E
            // an entity yields E, while List<string> yields null and false.
            itemType = type.GetInterfaces().Concat(type.IsInterface ? new[] { type } : new Type[0])
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(ICollection<>))
                .Select(x => x.GetGenericArguments()[0])
                .FirstOrDefault(x => typeof(IDataFramework).IsAssignableFrom(x));
            return itemType != null;
        }
    }
}
