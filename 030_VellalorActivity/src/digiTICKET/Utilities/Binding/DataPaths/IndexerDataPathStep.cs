/*
 * Reads and writes a value through a public indexer property of the previous step's result type.
 * TryParse goes through the source type's indexer candidates, with the DefaultMember name ahead of
 * "Item", and keeps the first overload whose parameter types can parse the index text.
 * OnSourceTypeChanged looks the indexer up again when the source type changes and decides whether
 * bounds may come from a Count property. TryGetIndexBounds searches for that Count property lazily
 * on its first call after a type change. The get and set methods call the indexer with the stored
 * index values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths
{
    internal class IndexerDataPathStep : IndexedDataPathStep
    {
        /// <summary>
        /// Set in OnSourceTypeChanged to whether the step has exactly one int index, and cleared
        /// after the first Count lookup so the reflection search runs only once per source type.
        /// </summary>
        private bool _CheckCountProperty = true;
        private PropertyInfo _GetCountProperty;
        private PropertyInfo _IndexerProperty;

        public override Type TargetType
        {
            get
            {
                if (_IndexerProperty == null)
                {
                    throw new InvalidOperationException();
                }
                return _IndexerProperty.PropertyType;
            }
        }

        private IndexerDataPathStep(IDataPathStep sourceStep, PropertyInfo indexerProperty, Type[] indexTypes, object[] indexes)
            : base(sourceStep, indexTypes, indexes)
        {
            if (indexerProperty == null)
            {
                throw new ArgumentNullException(nameof(indexerProperty));
            }
            _IndexerProperty = indexerProperty;
        }

        protected override void OnSourceTypeChanged(Type type)
        {
            base.OnSourceTypeChanged(type);
            _GetCountProperty = null;
            // For example, index types {int} give true, while {string} or {int, int} give false,
            // so those steps report no bounds.
            _CheckCountProperty = IndexTypes.Length == 1 && IndexTypes[0] == typeof(int);
            // An indexer declared on a base type never equals the new type, so it is looked up
            // again on every change. The lookup uses the runtime types of the stored index values,
            // not the parsed parameter types.
            if (type != null && (_IndexerProperty == null || _IndexerProperty.DeclaringType != type))
            {
                if (!TryGetIndexerProperty(type, Indexes.GetTypes(), out _IndexerProperty))
                {
                    throw new InvalidOperationException();
                }
            }
        }

        protected override bool TryGetIndexBounds(object source, out IndexBoundsCollection result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (_CheckCountProperty)
            {
                if (!TryGetCountProperty(SourceStep.TargetType, TargetType, out _GetCountProperty))
                {
                    _GetCountProperty = null;
                }
                _CheckCountProperty = false;
            }
            IndexBounds[] bounds;
            // A Count of 3 gives bounds 0..2. A Count of 0 gives 0..-1, which is an empty range.
            bounds = _GetCountProperty != null ? new IndexBounds[] { new IndexBounds(0, (int)_GetCountProperty.GetValue(source, null) - 1) } : null;
            // A null collection and a false return mean the bounds are unknown, not that the index
            // is out of range.
            result = bounds != null ? new IndexBoundsCollection(Comparer.Default, bounds) : null;
            return result != null;
        }

        protected override bool TryGetIndexedValue(object source, out object result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            // The stored indexes become the indexer arguments. An exception thrown by the indexer
            // propagates, wrapped by reflection, instead of producing a false return.
            result = _IndexerProperty.GetValue(source, Indexes);
            return true;
        }

        protected override bool TrySetIndexedValue(object source, object value)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            _IndexerProperty.SetValue(source, value, Indexes);
            return true;
        }

        private static IEnumerable<KeyValuePair<PropertyInfo, ParameterInfo[]>> GetIndexerPropertiesWithParameters(Type sourceType)
        {
            // Only public instance properties are considered.
            PropertyInfo[] properties = sourceType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var indexerName in GetPossibleIndexerNames(sourceType))
            {
                var name = indexerName;
                // Properties without index parameters are skipped, so a plain property named
                // "Item" is never taken as an indexer.
                foreach (var property in properties.Where(x => x.Name == name))
                {
                    ParameterInfo[] indexParameters = property.GetIndexParameters();
                    if (indexParameters.Length != 0)
                    {
                        yield return new KeyValuePair<PropertyInfo, ParameterInfo[]>(property, indexParameters);
                    }
                }
            }
        }

        private static IEnumerable<string> GetPossibleIndexerNames(Type sourceType)
        {
            bool returnedItem = false;
            // When DefaultMember already names "Item", that name is not yielded a second time. A
            // DefaultMember of "Entries" yields "Entries" and then "Item".
            if (sourceType.TryGetCustomAttribute(true, out DefaultMemberAttribute defaultMember))
            {
                yield return defaultMember.MemberName;
                returnedItem = defaultMember.MemberName == "Item";
            }
            if (!returnedItem)
            {
                yield return "Item";
            }
        }

        private static bool TryGetCountProperty(Type sourceTargetType, Type targetType, out PropertyInfo getCountProperty)
        {
            getCountProperty = null;
            Type type = typeof(ICollection);
            Type collectionType = type;
            // The non-generic ICollection is tried first; if it does not match, collectionType becomes
            // ICollection<T> with T taken from the indexer's result type, so Count comes from
            // whichever interface matched.
            if (type.IsAssignableFrom(sourceTargetType)
                || (collectionType = typeof(ICollection<>).MakeGenericType(new Type[] { targetType })).IsAssignableFrom(sourceTargetType))
            {
                // Count is read from the interface's PropertyInfo, so it also works when the
                // collection implements Count explicitly.
                getCountProperty = collectionType.GetProperty("Count");
            }
            return getCountProperty != null;
        }

        private static bool TryGetIndexerProperty(Type sourceType, Type[] indexTypes, out PropertyInfo result)
        {
            // The DefaultMember name is tried first. "Item" is the fallback when the attribute is
            // absent or names no property matching the index types.
            return (sourceType.TryGetCustomAttribute(true, out DefaultMemberAttribute defaultMember) && sourceType.TryGetProperty(defaultMember.MemberName, indexTypes, out result)) || sourceType.TryGetProperty("Item", indexTypes, out result);
        }

        internal new static bool TryParse(IDataPathStep sourceStep, string indexesGroup, out IDataPathStep result)
        {
            result = null;
            Type[] list;
            object[] indexes;
            // Arrays, empty index text and a source without a known target type are rejected here,
            // so result stays null.
            if (sourceStep != null && !string.IsNullOrEmpty(indexesGroup) && sourceStep.TargetType != null && !sourceStep.TargetType.IsArray)
            {
                // The first overload whose parameter types accept the text wins. Candidates come
                // in name order, so a DefaultMember overload beats an "Item" overload.
                foreach (var pair in GetIndexerPropertiesWithParameters(sourceStep.TargetType))
                {
                    list = pair.Value.Select(x => x.ParameterType).ToArray();
                    if (TryParseIndexes(indexesGroup, list, out indexes))
                    {
                        result = new IndexerDataPathStep(sourceStep, pair.Key, list, indexes);
                        break;
                    }
                }
            }
            return result != null;
        }
    }
}
