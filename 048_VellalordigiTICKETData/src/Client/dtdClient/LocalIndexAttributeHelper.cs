namespace Vellalor.digiTICKET.Data.Client.dtdClient
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;

    /// <summary>
    /// This LocalIndexAttributeHelper class is used by the digiTICKET DataProvider's Client LINQ provider to get the locally
    /// indexed properties and values of digiTICKET entities.
    /// </summary>
    internal static class LocalIndexAttributeHelper
    {
        /// <summary>
        /// Caches keyed by record type; lookups and inserts are made while holding a lock on the
        /// dictionary being used.
        /// </summary>
        private static readonly Dictionary<Type, ReadOnlyDictionary<string, PropertyInfo>> _IndexedPropertyDictionaryDictionary = new Dictionary<Type, ReadOnlyDictionary<string, PropertyInfo>>();

        private static readonly Dictionary<Type, PropertyInfo[]> _IndexedPropertiesDictionary = new Dictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// Gets the indexed values of the specified object.  NOTE: This array is ordered the same as GetIndexedProperties
        /// </summary>
        /// <param name="value">The object whose indexed values to retrieve.</param>
        /// <returns>The indexed values of the specified object.  NOTE: This array is ordered the same as GetIndexedProperties</returns>
        public static object[] GetIndexedValues(IDatabaseObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Uses the runtime type, so a derived record reports its own indexed columns, not
            // those of the declared parameter type.
            var indexedProperties = GetIndexedProperties(value.GetType());

            var returnValue = new object[indexedProperties.Length];

            for (int i = 0; i < indexedProperties.Length; i++)
            {
                // Read without index arguments; a property that throws surfaces as
                // TargetInvocationException.
                returnValue[i] = indexedProperties[i].GetValue(value, null);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a dictionary of the indexed properties, where the key is the property name and the value is the property info.
        /// </summary>
        /// <param name="type">The DigiObject type.</param>
        /// <returns>A dictionary of property names and PropertyInfos.</returns>
        public static ReadOnlyDictionary<string, PropertyInfo> GetIndexedPropertyDictionary(Type type)
        {
            ReadOnlyDictionary<string, PropertyInfo> properties;

            lock (_IndexedPropertyDictionaryDictionary)
            {
                if (!_IndexedPropertyDictionaryDictionary.TryGetValue(type, out properties))
                {
                    properties = GetIndexedPropertyDictionaryInternal(type);

                    // On a miss the result is built and stored by indexer.
                    _IndexedPropertyDictionaryDictionary[type] = properties;
                }
            }

            return properties;
        }

        /// <summary>
        /// Gets the indexed properties of the specified type.
        /// </summary>
        /// <param name="type">The DigiObject type.</param>
        /// <returns>A PropertyInfo[] array of indexed properties.</returns>
        public static PropertyInfo[] GetIndexedProperties(Type type)
        {
            PropertyInfo[] properties;

            lock (_IndexedPropertiesDictionary)
            {
                if (!_IndexedPropertiesDictionary.TryGetValue(type, out properties))
                {
                    // The returned array is cached and shared; callers that modify it change later
                    // results for every caller.
                    properties = GetIndexedPropertiesInternal(type);

                    _IndexedPropertiesDictionary[type] = properties;
                }
            }

            return properties;
        }

        /// <summary>
        /// Gets a dictionary of the indexed properties, where the key is the property name and the value is the property info.
        /// </summary>
        /// <param name="type">The DigiObject type.</param>
        /// <returns>A dictionary of property names and PropertyInfos.</returns>
        private static ReadOnlyDictionary<string, PropertyInfo> GetIndexedPropertyDictionaryInternal(Type type)
        {
            // ToDictionary throws ArgumentException when two indexed columns have names equal
            // under current-culture case-insensitive comparison, so no entry is cached for that
            // type and each later call retries and throws again.
            var properties = ColumnPropertyProvider.Default.GetColumnProperties(type)
                .Where(x => x.ColumnAttribute.IsLocalIndex).ToDictionary(
                x => x.Name,
                y => y.Property,
                StringComparer.CurrentCultureIgnoreCase);

            return new ReadOnlyDictionary<string, PropertyInfo>(properties);
        }

        /// <summary>
        /// Gets the indexed properties of the specified type.
        /// </summary>
        /// <param name="type">The DigiObject type.</param>
        /// <returns>A PropertyInfo[] array of indexed properties.</returns>
        private static PropertyInfo[] GetIndexedPropertiesInternal(Type type)
        {
            // Order follows GetColumnProperties, and GetIndexedValues depends on it: value i
            // belongs to property i. A type with no local index columns yields an empty array, and
            // values come back empty too.
            return ColumnPropertyProvider.Default.GetColumnProperties(type)
                   .Where(x => x.ColumnAttribute.IsLocalIndex)
                   .Select(x => x.Property)
                   .ToArray();
        }
    }
}
