/*
 * Builds property-grid attributes from rules registered per property identifier. Rules are kept in
 * one collection per identifier, and a given rule instance is stored only once in a collection,
 * since they are compared by reference. At lookup, every collection that applies to the requested
 * property contributes its rules, which are chained starting from the base class's default
 * attributes. An optional set of type converters becomes one extra rule for
 * PropertyIdentifier.All, which attaches the best-matching converter for the value's runtime type,
 * chosen by a nested selector that caches its choice per type. Static helpers build ready-made
 * rules for hiding, read-only, renaming and formatting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx.AttributeProviders
{
    /// <summary>
    /// Implementing IEnumerable together with the Add overloads lets the provider be filled with
    /// collection-initializer syntax; enumeration yields the per-identifier rule collections in
    /// insertion order.
    /// </summary>
    public class RuleBasedAttributesProvider : PropertyAttributesProviderBase, IEnumerable<AttributeRuleCollection>
    {
        #region side-classes
        /// <summary>
        /// Picks, for a value's runtime type, one converter from the supplied set that reports it
        /// can convert from that type.
        /// </summary>
        private class ObjectTypeConverterSelector
        {
            private readonly IEnumerable<TypeConverter> _Converters;
            /// <summary>
            /// Caches the choice per runtime type through GetOrAdd, so the converter scan and
            /// base-type walk run once per type.
            /// </summary>
            private ThreadSafeDictionary<Type, TypeConverter> _TypeToObjectTypeConverterLookup =
                new ThreadSafeDictionary<Type, TypeConverter>();

            #region constructors
            public ObjectTypeConverterSelector(
                IEnumerable<TypeConverter> converters)
            {
                _Converters = converters;
            }
            #endregion
            #region public- methods
            /// <summary>
            /// Used directly as an AttributeRule. It returns the incoming collection unchanged for
            /// a null value or when no converter matches; otherwise it sets a
            /// TypeConverterAttribute naming the chosen converter's type.
            /// </summary>
            public AttributeCollection CheckAddObjectTypeConverter(
                object value,
                AttributeCollection attributes
            )
            {
                var hideObjectPropertiesAttribute = attributes;
                if (
                    value != null &&
                    TryGetObjectTypeConverter(value.GetType(), out TypeConverter objectTypeConverter))
                {
                    hideObjectPropertiesAttribute = PropertyAttributesProviderBase.SetAttribute(
                        new TypeConverterAttribute(objectTypeConverter.GetType()),
                        hideObjectPropertiesAttribute
                    );
                }
                return hideObjectPropertiesAttribute;
            }
            #endregion
            #region private- methods
            private bool TryGetObjectTypeConverter(
                Type type,
                out TypeConverter result)
            {
                result =
                    _TypeToObjectTypeConverterLookup.GetOrAdd(
                    type,
                    GetObjectTypeConverter);
                // A null choice means no converter accepted the type.
                return result != null;
            }

            private TypeConverter GetObjectTypeConverter(Type type)
            {
                TypeConverter result;
                var results = GetMatchingConverters(type);
                // Zero matches gives no converter, one match is taken as is, and only ties go
                // through the base-type walk.
                switch (results.Length)
                {
                    case 0:
                        result = null;
                        break;
                    case 1:
                        result = results[0];
                        break;
                    default:
                        result = GetBestFit(type, results);
                        break;
                }
                return result;
            }

            /// <summary>
            /// Tests every converter on each call; ToArray fixes the matches so the count check and
            /// the later Except work on one snapshot.
            /// </summary>
            private TypeConverter[] GetMatchingConverters(Type type) =>
                _Converters.Where(x => x.CanConvertFrom(type)).ToArray();

            /// <exception cref="ArgumentNullException"> <paramref name="type"/> is null. </exception>
            /// <exception cref="ArgumentNullException"> <paramref name="matches"/> is null. </exception>
            /// <exception cref="ArgumentOutOfRangeException"> <paramref name="matches"/> has a length less than 2. </exception>
            private TypeConverter GetBestFit(
                Type type,
                TypeConverter[] matches) =>
                GetBestFits(type, matches)[0];

            /// <exception cref="ArgumentNullException"> <paramref name="type"/> is null. </exception>
            /// <exception cref="ArgumentNullException"> <paramref name="matches"/> is null. </exception>
            /// <exception cref="ArgumentOutOfRangeException"> <paramref name="matches"/> has a length less than 2. </exception>
            private TypeConverter[] GetBestFits(
                Type type,
                TypeConverter[] matches)
            {
                if (type == null) { throw new ArgumentNullException(nameof(type)); }
                if (matches == null) { throw new ArgumentNullException(nameof(matches)); }
                if (matches.Length < 2) { throw new ArgumentOutOfRangeException(nameof(matches)); }

                // Narrows ties by walking up the inheritance chain and, at each base type,
                // dropping converters that also accept that base. Example: value type D derives
                // from B; converters X and Y both accept D, only Y accepts B; at B, Except removes
                // Y, leaving [X], and the loop stops because one remains. If every candidate also
                // accepts a base, the empty difference is ignored and the walk goes on until
                // object's null BaseType, so several can remain and GetBestFit takes the first.
                var result = matches;
                var currentType = type;
                while ((currentType = currentType.BaseType) != null && result.Length > 1)
                {
                    var nextMatches =
                        result
                        .Except(GetMatchingConverters(currentType))
                        .ToArray();

                    result = nextMatches.Length > 0 ?
                        nextMatches :
                        result;
                }
                return result;
            }
            #endregion
        }
        #endregion

        #region public- properties
        /// <summary>
        /// As a static instance this rule keeps one reference, so adding it to the same identifier
        /// twice stores it once, and it runs once per lookup even when several applying collections
        /// hold it.
        /// </summary>
        public static readonly AttributeRule HidePropertyRule = new AttributeRule((value, attributes) => new AttributeCollection(new BrowsableAttribute(false)).Merge(attributes));

        /// <summary>
        /// Shares the same reference-based behavior as HidePropertyRule, merging in a
        /// ReadOnlyAttribute set to true.
        /// </summary>
        public static readonly AttributeRule ReadOnlyPropertyRule = new AttributeRule((value, attributes) => new AttributeCollection(new ReadOnlyAttribute(true)).Merge(attributes));

        public IEnumerable<TypeConverter> ObjectTypeConverters
        {
            get { return _ObjectTypeConverters; }
            set
            {
                // Assigning the same reference again adds nothing; a new non-null set builds a
                // fresh selector and registers its method as a rule for PropertyIdentifier.All.
                if (_ObjectTypeConverters != value)
                {
                    _ObjectTypeConverters = value;
                    if (_ObjectTypeConverters != null)
                    {
                        _ObjectTypeConverterSelector = new ObjectTypeConverterSelector(value);
                        Add(PropertyIdentifier.All, new AttributeRule(_ObjectTypeConverterSelector.CheckAddObjectTypeConverter));
                    }
                }
            }
        }
        #endregion
        #region private- fields
        private IEnumerable<TypeConverter> _ObjectTypeConverters;
        private ObjectTypeConverterSelector _ObjectTypeConverterSelector;
        private List<AttributeRuleCollection> _InternalList;
        #endregion

        #region constructors
        public RuleBasedAttributesProvider()
        {
            _InternalList = new List<AttributeRuleCollection>();
        }
        #endregion
        #region public- methods
        public IEnumerator<AttributeRuleCollection> GetEnumerator() =>
            _InternalList.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() =>
            GetEnumerator();

        public override bool TryGetPropertyAttributes(
            IPropertyIdentifier propertyIdentifier,
            object value,
            out AttributeCollection attributes)
        {
            attributes = null;
            var relevantAttributeRules =
                GetAttributeRules(propertyIdentifier);
            // Default attributes are only fetched when at least one rule applies; with none, the
            // method returns false and attributes stays null.
            if (relevantAttributeRules.Any())
            {
                attributes = GetDefaultAttributes(propertyIdentifier, value);
                // Each rule receives the collection returned by the previous one, so rules run in
                // registration order: collections in the order they were first created, then the
                // rules within each.
                foreach (var attributeRule in relevantAttributeRules)
                {
                    attributes = attributeRule(value, attributes);
                }
                // An empty result is reported as no attributes rather than as an empty collection.
                if (attributes.Count == 0)
                {
                    attributes = null;
                }
            }
            return (attributes != null);
        }

        public void Add(
            IPropertyIdentifier propertyIdentifier,
            AttributeRule rule)
        {
            AddInternal(propertyIdentifier, rule);
        }

        /// <exception cref="InvalidOperationException"> Unable to locate property "<paramref name="propertyName"/>" for object type "<typeparamref name="TOwner"/>". </exception>
        public void Add<TOwner>(
            string propertyName,
            AttributeRule rule)
        {
            // Type.GetProperty looks up a public property by name; that property's declared type
            // becomes part of the identifier.
            var property = typeof(TOwner).GetProperty(propertyName);
            if (property == null)
            {
                throw new InvalidOperationException(
                    $"Unable to locate property \"{propertyName}\" for object type \"{typeof(TOwner).Name}\"");
            }
            Add(
                new PropertyIdentifier(
                    typeof(TOwner),
                    propertyName,
                    property.PropertyType
                    ),
                rule
                );
        }

        public void Add(
            IPropertyIdentifier propertyIdentifier,
            System.Func<AttributeCollection, AttributeCollection> updatePropertySettingsDelegate
            )
        {
            // The value argument is dropped. Because a new wrapper is created on each call,
            // repeated calls with the same delegate are not merged by the reference check.
            Add(propertyIdentifier, new AttributeRule((x, y) => updatePropertySettingsDelegate(y)));
        }

        /// <exception cref="InvalidOperationException"> Unable to locate property "<paramref name="propertyName"/>" for object type "<typeparamref name="TOwner"/>". </exception>
        public void Add<TOwner>(
            string propertyName,
            System.Func<AttributeCollection, AttributeCollection> updatePropertySettingsDelegate)
        {
            // Same lookup as the rule-based overload; a missing property throws before anything is
            // registered.
            var property = typeof(TOwner).GetProperty(propertyName);
            if (property == null)
            {
                throw new InvalidOperationException(
                    $"Unable to locate property \"{propertyName}\" for object type \"{typeof(TOwner).Name}\"");
            }
            Add(
                new PropertyIdentifier(
                    typeof(TOwner),
                    propertyName,
                    property.PropertyType
                    ),
                updatePropertySettingsDelegate
                );
        }
        #endregion
        #region protected- methods
        protected bool TryGetAttributeRules(
            IPropertyIdentifier propertyIdentifier,
            out AttributeRuleCollection attributeRuleCollection
        )
        {
            // Matches the identifier exactly via IsEqualTo, unlike GetAttributeRules, which uses
            // AppliesTo and can gather rules from several collections.
            attributeRuleCollection =
                _InternalList
                .FirstOrDefault(x => x.IsEqualTo(propertyIdentifier));
            return
                attributeRuleCollection != null;
        }
        #endregion
        #region private- methods
        private void AddInternal(
            IPropertyIdentifier propertyIdentifier,
            AttributeRule propertyDelegate)
        {
            AttributeRuleCollection attributeRuleCollection;
            if (!TryGetAttributeRules(propertyIdentifier, out attributeRuleCollection))
            {
                // The first rule for an identifier creates its collection, which is appended to
                // the end of the list.
                attributeRuleCollection = new AttributeRuleCollection(propertyIdentifier);
                _InternalList.Add(attributeRuleCollection);
            }
            // Compared by reference, not by delegate equality, so only the identical rule instance
            // is skipped.
            if (!attributeRuleCollection.Contains(propertyDelegate, ReferenceEqualsComparer<AttributeRule>.Default))
            {
                attributeRuleCollection.Add(propertyDelegate);
            }
        }

        private IEnumerable<AttributeRule> GetAttributeRules(
            IPropertyIdentifier propertyIdentifier)
        {
            // Distinct by reference keeps the first occurrence of a rule shared by more than one
            // applying collection, so it is not applied twice.
            return
                _InternalList
                .Where(x => x.AppliesTo(propertyIdentifier))
                .SelectMany(x => (IEnumerable<AttributeRule>)x)
                .Distinct(ReferenceEqualsComparer<AttributeRule>.Default);
        }
        #endregion
        #region public- static methods
        public static AttributeRule RenamePropertyRule(
            string name)
        {
            // Each call returns a new rule capturing the name, so two renames registered for one
            // property both run.
            return new AttributeRule((value, attributes) => new AttributeCollection(new DisplayNameAttribute(name)).Merge(attributes));
        }

        public static AttributeRule FormatPropertyValueRule(
            string format)
        {
            // The converter type is resolved once when the rule is built, so an unknown format
            // fails here with InvalidOperationException instead of at lookup time.
            var isTypeFound =
                FormattingTypeConverter.TryGetTypeConverterType(
                    format,
                    out Type typeConverterType
                );
            if (!isTypeFound)
            {
                throw new InvalidOperationException($"Unable to locate type converter for \"{format}\"");
            }

            return new AttributeRule((value, attributes) => new AttributeCollection(new TypeConverterAttribute(typeConverterType)).Merge(attributes));
        }
        #endregion
    }
}
