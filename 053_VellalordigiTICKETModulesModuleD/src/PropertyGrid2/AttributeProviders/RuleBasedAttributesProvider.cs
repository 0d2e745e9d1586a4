/*
 * Supplies property-grid attributes by running rules registered per property identifier. Rules
 * live in AttributeRuleCollection groups, one group per identifier, and each rule is a callback
 * that takes the property value and an attribute collection and returns a new collection.
 * TryGetValue gathers every rule whose identifier applies to the requested property and chains
 * them. Starting from the property type's own attributes, it feeds each rule's output to the next
 * rule. Assigning TypeConverters registers an extra rule for all properties that picks a converter
 * for the value's runtime type and caches that choice per type. Static factories build common
 * rules for hiding, read-only, formatting and renaming.
 */
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using Utilities;
    using Utilities.Annotations;
    using Utilities.Comparers;

    public class RuleBasedAttributesProvider : PropertyAttributesProviderBase, ICollection<AttributeRuleCollection>
    {
        /// <summary>
        /// Holds the rule groups that the ICollection members and TryGetValue both read; there is
        /// no lookup index, so each query scans all groups.
        /// </summary>
        private List<AttributeRuleCollection> _InternalList;
        private IEnumerable<TypeConverter> _TypeConverters;
        private TypeConverterSelector _TypeConverterSelector;
        /// <summary>
        /// These two are created lazily on first read of the matching public property, then shared
        /// by every instance.
        /// </summary>
        private static AttributeRule _HidePropertyRule;
        private static AttributeRule _ReadOnlyPropertyRule;

        public IEnumerable<TypeConverter> TypeConverters
        {
            get
            {
                return _TypeConverters;
            }
            // Only a different reference triggers OnTypeConvertersChanged, so assigning the same
            // sequence again registers no second converter rule.
            set
            {
                if (!ReferenceEquals(_TypeConverters, value))
                {
                    _TypeConverters = value;
                    OnTypeConvertersChanged(value);
                }
            }
        }

        public RuleBasedAttributesProvider()
        {
            _InternalList = new List<AttributeRuleCollection>();
        }

        #region ICollection<AttributeRuleCollection>...

        public int Count
        {
            get
            {
                return _InternalList.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Add(AttributeRuleCollection item)
        {
            _InternalList.Add(item);
        }

        public void Clear()
        {
            _InternalList.Clear();
        }

        public bool Contains(AttributeRuleCollection item)
        {
            return _InternalList.Contains(item);
        }

        public void CopyTo(AttributeRuleCollection[] array, Int32 arrayIndex)
        {
            _InternalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(AttributeRuleCollection item)
        {
            return _InternalList.Remove(item);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<AttributeRuleCollection> GetEnumerator()
        {
            return _InternalList.GetEnumerator();
        }

        #endregion

        //----------

        public void Add([NotNull] IPropertyIdentifier value, [NotNull] AttributeRule rule)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }

            // Reuses the existing group for this identifier, or creates and stores one on first
            // use, so rules for one identifier gather in one group.
            AttributeRuleCollection ruleCollection;
            if (!this.TryGetAttributeRules(value, out ruleCollection))
            {
                ruleCollection = new AttributeRuleCollection(value);
                Add(ruleCollection);
            }
            // The duplicate check is by reference: adding the same rule instance twice is ignored,
            // but two separately built rules with identical behaviour are both kept.
            if (!ruleCollection.Contains(rule, ReferenceEqualsComparer<AttributeRule>.Default))
            {
                ruleCollection.Add(rule);
            }
        }

        private void OnTypeConvertersChanged(IEnumerable<TypeConverter> value)
        {
            if (value != null)
            {
                // A fresh selector starts with an empty per-type cache, so converter choices made
                // for an earlier converter set do not carry over.
                _TypeConverterSelector = new TypeConverterSelector(value);
                var rule = new AttributeRule(_TypeConverterSelector.GetValueOrAdd);
                // The selector's GetValueOrAdd becomes a rule for PropertyIdentifier.All, so it
                // takes part in the lookup for every property.
                this.Add(PropertyIdentifier.All, rule);
            }
            else
            {
                _TypeConverterSelector = null;
            }
        }

        //----------

        protected override bool TryGetValue(IPropertyIdentifier propertyIdentifier, object value, out AttributeCollection attributes)
        {
            attributes = null;
            if (propertyIdentifier != null)
            {
                //skip null :-/
                IEnumerable<AttributeRule> rules;
                // Rules from every group whose identifier applies are flattened and deduplicated
                // by reference. A rule registered under both a specific identifier and All
                // therefore runs once, and only when TryGetAny yields rules is anything built.
                if (this.Where(x => x.PropertyIdentifier.AppliesTo(propertyIdentifier)).SelectMany(x => x).Distinct(ReferenceEqualsComparer<AttributeRule>.Default).TryGetAny(out rules))
                {
                    // The runtime type of a non-null value takes precedence over the declared
                    // property type, so the starting attributes follow the value actually held.
                    var propertyType = value != null ? value.GetType() : propertyIdentifier.PropertyType;
                    attributes = (propertyType != null) ? new AttributeCollection(propertyType.GetCustomAttributes<Attribute>(true)) : new AttributeCollection();
                    foreach (var rule in rules)
                    {
                        // Rules run in enumeration order and each receives the previous rule's
                        // output, so a later rule sees and can replace what an earlier one
                        // produced.
                        attributes = rule(value, attributes);
                    }
                    // An empty result is reported as no attributes: the method returns false
                    // rather than an empty collection.
                    if (attributes.Count == 0)
                    {
                        attributes = null;
                    }
                }
            }
            return !(attributes is null);
        }

        //----------

        private class TypeConverterSelector
        {
            private readonly IEnumerable<TypeConverter> _Converters;
            /// <summary>
            /// Caches the chosen converter per runtime type, including a null result for types no
            /// converter accepts, so the search runs at most once per type.
            /// </summary>
            private ConcurrentDictionary<Type, TypeConverter> _TypeToObjectTypeConverterLookup = new ConcurrentDictionary<Type, TypeConverter>();


            public TypeConverterSelector(IEnumerable<TypeConverter> converters)
            {
                _Converters = converters;
            }


            /// <summary>
            /// Only called with two or more matches; when several remain equally specific, the
            /// first in the original converter order wins.
            /// </summary>
            private TypeConverter GetBestFit(Type type, TypeConverter[] matches)
            {
                return GetBestFits(type, matches)[0];
            }

            /// <summary>
            /// Narrows the candidates by walking up the base-type chain: at each ancestor,
            /// converters that also accept that ancestor are dropped, provided at least one
            /// survives. For example, with Derived : Base, where A accepts Derived only and B
            /// accepts both, checking Base removes B and leaves [A]. If every candidate accepts the
            /// ancestor, the set is unchanged and the walk moves further up.
            /// </summary>
            private TypeConverter[] GetBestFits(Type type, TypeConverter[] matches)
            {
                if (type == null)
                {
                    throw new ArgumentNullException("type");
                }
                if (matches == null)
                {
                    throw new ArgumentNullException("matches");
                }
                if (matches.Length < 2)
                {
                    throw new ArgumentOutOfRangeException("matches");
                }
                var parent = matches;
                var currentType = type;
                // The walk stops when one candidate is left or the type has no base type.
                while ((currentType = currentType.BaseType) != null && parent.Length > 1)
                {
                    var childrenMatches = parent.Except(GetMatchingConverters(currentType)).ToArray();
                    if (childrenMatches.Length > 0)
                    {
                        parent = childrenMatches;
                    }
                }
                return parent;
            }

            private TypeConverter[] GetMatchingConverters(Type type)
            {
                return _Converters.Where(x => x.CanConvertFrom(type)).ToArray();
            }


            private TypeConverter GetObjectTypeConverter(Type type)
            {
                var matches = GetMatchingConverters(type);
                // No match yields null, a single match is used directly, and more than one goes
                // through base-type narrowing.
                switch (matches.Length)
                {
                    case 0: return null;
                    case 1: return matches[0];
                    default: return GetBestFit(type, matches);
                }
            }

            public AttributeCollection GetValueOrAdd(object value, AttributeCollection attributes)
            {
                var xattributes = attributes;
                TypeConverter result;
                // A null value gets no converter attribute, because there is no runtime type to
                // look up.
                if (value != null && TryGetObjectTypeConverter(value.GetType(), out result))
                {
                    xattributes = PropertyAttributesProviderBase.SetAttribute(new TypeConverterAttribute(result.GetType()), xattributes);
                }
                return xattributes;
            }

            private bool TryGetObjectTypeConverter(Type type, out TypeConverter result)
            {
                // GetOrAdd runs GetObjectTypeConverter only when the type is not yet cached.
                result = _TypeToObjectTypeConverterLookup.GetOrAdd(type, GetObjectTypeConverter);
                return !(result is null);
            }
        }

        //----------

        public static AttributeRule HidePropertyRule
        {
            get
            {
                EnsureHidePropertyRule();
                return _HidePropertyRule;
            }
        }

        public static AttributeRule ReadOnlyPropertyRule
        {
            get
            {
                EnsureReadOnlyPropertyRule();
                return _ReadOnlyPropertyRule;
            }
        }

        private static void EnsureHidePropertyRule()
        {
            if (_HidePropertyRule == null)
            {
                // The rule ignores the value and merges a Browsable(false) attribute into whatever
                // collection it is given.
                _HidePropertyRule = new AttributeRule(
                    (value, attributes) => new AttributeCollection(new BrowsableAttribute(false)).Merge(attributes)
                );
            }
        }

        private static void EnsureReadOnlyPropertyRule()
        {
            if (_ReadOnlyPropertyRule == null)
            {
                _ReadOnlyPropertyRule = new AttributeRule(
                    (value, attributes) => new AttributeCollection(new ReadOnlyAttribute(true)).Merge(attributes)
                );
            }
        }

        public static AttributeRule FormatPropertyValueRule(String format)
        {
            Type typeConverterType;
            // The format string is resolved to a converter type once, when the rule is built, not
            // each time the rule runs.
            if (FormattingTypeConverter.TryGetTypeConverterType(format, out typeConverterType))
            {
                return new AttributeRule(
                    (value, attributes) => new AttributeCollection(new TypeConverterAttribute(typeConverterType)).Merge(attributes)
                );
            }
            else
            {
                // An unknown format fails immediately at rule creation with
                // InvalidOperationException, not later during a lookup.
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to locate type converter for '{0}'", format));
            }
        }

        public static AttributeRule RenamePropertyRule(String name)
        {
            // The rule captures the given name and adds it as a DisplayName attribute each time it
            // runs.
            return new AttributeRule(
                (value, attributes) => new AttributeCollection(new DisplayNameAttribute(name)).Merge(attributes)
            );
        }
    }
}
