/*
 * Represents a path step that reads or writes an indexer property, such as a list position or
 * dictionary key, on the value produced by the previous step. TryParse looks through the source
 * type's public instance indexers, named by DefaultMemberAttribute or else Item, and keeps the
 * first whose parameter types the index text parses into. When the source type changes,
 * OnSourceTypeChanged looks the indexer up again and resets the cached Count property.
 * TryGetIndexBounds resolves that property lazily to report a 0 to Count-1 range.
 */
namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    internal class IndexerDataPathStep : IndexedDataPathStep
    {
        #region Constructors (1)

        private IndexerDataPathStep(IDataPathStep sourceStep, PropertyInfo indexerProperty, Type[] indexTypes,
            Object[] indexes)
            : base(sourceStep, indexTypes, indexes)
        {
            if (indexerProperty == null)
                throw new ArgumentNullException("indexerProperty");

            this._IndexerProperty = indexerProperty;
        }

        #endregion

        #region Methods (7)

        // Private Methods (4) 

        private static IEnumerable<KeyValuePair<PropertyInfo, ParameterInfo[]>> GetIndexerPropertiesWithParameters(
            Type sourceType)
        {
            var properties = sourceType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var name in GetPossibleIndexerNames(sourceType))
            {
                foreach (var x in properties.Where(p => p.Name == name))
                {
                    var q = x.GetIndexParameters();
                    // Only properties that take index parameters are indexers, so an ordinary
                    // property named Item is skipped.
                    if (q.Length > 0)
                        yield return new KeyValuePair<PropertyInfo, ParameterInfo[]>(x, q);
                }
            }
        }

        private static IEnumerable<String> GetPossibleIndexerNames(Type sourceType)
        {
            DefaultMemberAttribute memberAttribute;
            var isItem = false;
            // The DefaultMember name is tried first and Item only if it differs, so a type marked
            // DefaultMember("Item") yields Item once.
            if (sourceType.TryGetCustomAttribute(true, out memberAttribute))
            {
                yield return memberAttribute.MemberName;
                isItem = memberAttribute.MemberName == "Item";
            }
            if (!isItem)
                yield return "Item";
        }
        // Protected Methods (3) 

        protected override bool TryGetIndexBounds(object source, out IndexBoundsCollection result)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // The Count lookup runs once after each source type change, and only when that change
            // armed it for a single Int32 index.
            if (_CheckCountProperty)
            {
                if (!TryGetCountProperty(SourceStep.TargetType, TargetType, out _GetCountProperty))
                    _GetCountProperty = null;
                _CheckCountProperty = false;
            }

            // With Count 3 the range is (0, 2); Count 0 gives (0, -1). Without a Count property
            // the result is null and the method returns false, meaning bounds are unknown.
            result = _GetCountProperty != null
                ? new IndexBoundsCollection(Comparer.Default,
                    new[] { new IndexBounds(0, (int)_GetCountProperty.GetValue(source, null) - 1) })
                : null;
            return (result != null);
        }

        protected override bool TryGetIndexedValue(object source, out object result)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            result = _IndexerProperty.GetValue(source, Indexes);
            return true;
        }

        protected override bool TrySetIndexedValue(object source, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            _IndexerProperty.SetValue(source, value, Indexes);
            return true;
        }

        #endregion

        #region Fields (3)

        private PropertyInfo _GetCountProperty;
        private PropertyInfo _IndexerProperty;
        private bool _CheckCountProperty = true;

        #endregion

        #region Properties (1)

        public override Type TargetType
        {
            get
            {
                if (_IndexerProperty == null)
                    throw new InvalidOperationException();
                return _IndexerProperty.PropertyType;
            }
        }

        #endregion

        #region Methods (4)

        // Private Methods (4) 

        private static bool TryGetCountProperty(Type sourceTargetType, Type targetType, out PropertyInfo getCountProperty)
        {
            getCountProperty = null;
            Type type;
            // The assignment inside the condition keeps whichever interface matched, so Count is
            // taken from non-generic ICollection when possible and otherwise from ICollection<T>
            // closed over the indexer's property type.
            if ((type = typeof(ICollection)).IsAssignableFrom(sourceTargetType) ||
                (type = typeof(ICollection<>).MakeGenericType(targetType)).IsAssignableFrom(sourceTargetType))
                getCountProperty = type.GetProperty("Count");
            return getCountProperty != null;
        }

        private static bool TryGetIndexerProperty(Type sourceType, Type[] indexTypes, out PropertyInfo result)
        {
            DefaultMemberAttribute memberInfo;
            // Tries the DefaultMember name first, then Item, each with the given index types.
            return
                (sourceType.TryGetCustomAttribute(true, out memberInfo) &&
                    sourceType.TryGetProperty(memberInfo.MemberName, indexTypes, out result)) ||
                sourceType.TryGetProperty("Item", indexTypes, out result);
        }
        // Protected Internal Methods (1) 

        protected override void OnSourceTypeChanged(Type type)
        {
            base.OnSourceTypeChanged(type);

            this._GetCountProperty = null;
            // Count-based bounds only apply to a single Int32 index; other indexers report no
            // bounds.
            this._CheckCountProperty = (this.IndexTypes.Length == 1 && this.IndexTypes[0] == typeof(int));

            // The indexer is looked up again only when the new type is not the one that declared
            // the current indexer, and a type without a matching indexer is rejected.
            if (type != null && (this._IndexerProperty == null || (this._IndexerProperty.DeclaringType != type)))
                if (!TryGetIndexerProperty(type, this.Indexes.GetTypes(), out this._IndexerProperty))
                    throw new InvalidOperationException();
        }

        #endregion

        #region Methods (1)

        // Internal Methods (1) 

        internal static bool TryParse(IDataPathStep sourceStep, String indexesGroup, out IDataPathStep result)
        {
            result = null;

            if (sourceStep != null && !String.IsNullOrEmpty(indexesGroup) && sourceStep.TargetType != null &&
                !sourceStep.TargetType.IsArray)
            {
                foreach (var indexer in GetIndexerPropertiesWithParameters(sourceStep.TargetType))
                {
                    // The index text is tried against each candidate indexer's parameter types in
                    // turn.
                    var indexTypes = indexer.Value.Select(x => x.ParameterType).ToArray();

                    Object[] indexes;
                    if (TryParseIndexes(indexesGroup, indexTypes, out indexes))
                    {
                        result = new IndexerDataPathStep(sourceStep, indexer.Key, indexTypes, indexes);
                        // The first indexer whose parameters the text parses into wins, in the
                        // order GetPossibleIndexerNames gives.
                        break;
                    }
                }
            }

            return result != null;
        }

        #endregion
    }

}
