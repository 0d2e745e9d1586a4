/*
 * Supplies property-grid attributes by running rules over a property's default attributes. The
 * provider keeps an ordered list of AttributeRuleCollection entries. TryGetItem asks that list for
 * the rules that apply to a property, seeds the result with the property's default attributes for
 * the value, and passes it through each rule in turn. Assigning ObjectTypeConverters registers an
 * extra rule for every property, which adds a TypeConverterAttribute chosen from the value's
 * runtime type. Static factories build common rules, each of which merges one attribute into the
 * incoming collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders {
    public class RuleBasedAttributesProvider : PropertyAttributesProviderBase, ICollection<AttributeRuleCollection> {
        private List<AttributeRuleCollection> _InternalList;
        private IEnumerable<TypeConverter> _ObjectTypeConverters;
        private ObjectTypeConverterSelector _ObjectTypeConverterSelector;

        public IEnumerable<TypeConverter> ObjectTypeConverters {
            get { return _ObjectTypeConverters; }
            set {
                //NOTE: Not sure about this logic but, it *should* catch the various ways the same instance can be assigned
                if (!ReferenceEquals(_ObjectTypeConverters, value)) {
                    _ObjectTypeConverters = value;
                    if (_ObjectTypeConverters != null) {
                        _ObjectTypeConverterSelector = new ObjectTypeConverterSelector(value);
                        // PropertyIdentifier.All makes the selector's check apply to every
                        // property.
                        this.Add(PropertyIdentifier.All, _ObjectTypeConverterSelector.CheckAddObjectTypeConverter);
                    }
                }
            }
        }

        public RuleBasedAttributesProvider() {
            _InternalList = new List<AttributeRuleCollection>();
        }

        public int Count { get { return _InternalList.Count; } }

        public bool IsReadOnly { get { return false; } }

        #region Nested type: ObjectTypeConverterSelector

        /// <summary>
        /// Chooses one converter per runtime type and caches the choice, including a null choice
        /// for types that no converter accepts. GetOrAdd may call the factory more than once under
        /// contention, but only one result is stored.
        /// </summary>
        private class ObjectTypeConverterSelector {
            private ConcurrentDictionary<Type, TypeConverter> _TypeToObjectTypeConverterLookup = new ConcurrentDictionary<Type, TypeConverter>();
            private readonly IEnumerable<TypeConverter> _Converters;

            public ObjectTypeConverterSelector(IEnumerable<TypeConverter> converters) { _Converters = converters; }

            /// <summary>
            /// A null value or a type with no converter leaves the attributes unchanged. Otherwise
            /// the attribute names the converter's type, so the grid creates its own instance of
            /// that type rather than reusing this one.
            /// </summary>
            public AttributeCollection CheckAddObjectTypeConverter(object value, AttributeCollection attributes) {
                var result = attributes;
                TypeConverter converter;
                if (value != null && TryGetObjectTypeConverter(value.GetType(), out converter)) {
                    result = SetAttribute(new TypeConverterAttribute(converter.GetType()), result);
                }
                return result;
            }

            private TypeConverter GetBestFit(Type type, TypeConverter[] matches) {
                return GetBestFits(type, matches)[0];
            }

            /// <summary>
            /// Narrows two or more candidates by walking up the base types and dropping converters
            /// that also accept an ancestor, keeping the narrowed set only when it is non-empty.
            /// Example: with C derived from B and candidates {X, Y}, where X also accepts B but Y
            /// does not, the step at B leaves {Y}. Ties that survive keep the order of
            /// ObjectTypeConverters, because Where and Except preserve order, so GetBestFit takes
            /// the earliest.
            /// </summary>
            private TypeConverter[] GetBestFits(Type type, TypeConverter[] matches) {
                if (type == null) { throw new ArgumentNullException("type"); }
                if (matches == null) { throw new ArgumentNullException("matches"); }
                if (matches.Length < 2) { throw new ArgumentOutOfRangeException("matches"); }

                var bestMatches = matches;

                var currentType = type;
                // The loop advances to the base type before testing it, so the type itself is
                // never tested again. The loop stops once one candidate remains or the hierarchy
                // runs out.
                while ((currentType = currentType.BaseType) != null && bestMatches.Length > 1) {
                    var currentTypeMatches = GetMatchingConverters(currentType);
                    var bestestMatches=bestMatches.Except(currentTypeMatches).ToArray();
                    if (bestestMatches.Length > 0) {
                        bestMatches = bestestMatches;
                    }
                }
                return bestMatches;
            }

            private TypeConverter[] GetMatchingConverters(Type type) {
                return _Converters.Where(x => x.CanConvertFrom(type)).ToArray();
            }

            private TypeConverter GetObjectTypeConverter(Type type) {
                TypeConverter result;
                var matches = GetMatchingConverters(type);
                // No match gives null, one match is used as is, and several matches go through the
                // base-type narrowing.
                switch (matches.Length) {
                    case 0:
                        result = null;
                        break;
                    case 1:
                        result = matches[0];
                        break;
                    default:
                        result = GetBestFit(type, matches);
                        break;
                }
                return result;
            }

            private bool TryGetObjectTypeConverter(Type type, out TypeConverter result) {
                // A cached null still yields false, so an unmatched type is only searched once.
                result = _TypeToObjectTypeConverterLookup.GetOrAdd(type, GetObjectTypeConverter);
                return result != null;
            }
        }

        #endregion

        public void Add(AttributeRuleCollection item) { _InternalList.Add(item); }

        public void Clear() { _InternalList.Clear(); }

        public bool Contains(AttributeRuleCollection item) { return _InternalList.Contains(item); }

        public void CopyTo(AttributeRuleCollection[] array, int arrayIndex) { _InternalList.CopyTo(array, arrayIndex); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public IEnumerator<AttributeRuleCollection> GetEnumerator() { return _InternalList.GetEnumerator(); }

        public bool Remove(AttributeRuleCollection item) { return _InternalList.Remove(item); }

        public override bool TryGetItem(IPropertyIdentifier propertyIdentifier, object value,
                                        out AttributeCollection attributes) {
            // A null identifier, or one with no applicable rules, leaves attributes null and the
            // method returns false.
            attributes = null;
            IEnumerable<AttributeRule> matchingRules;
            if (propertyIdentifier != null && _InternalList.TryGetApplicableAttributeRules(propertyIdentifier, out matchingRules)) {
                attributes = propertyIdentifier.GetDefaultAttributes(value);
                foreach (var attributeRule in matchingRules) {
                    // Rules run in the order the list yields them, and each one receives the
                    // previous rule's output.
                    attributes = attributeRule(value, attributes);
                }
                // An empty outcome counts as having no attributes, so callers see false rather
                // than an empty collection.
                if (attributes.Count == 0) {
                    attributes = null;
                }
            }
            return attributes != null;
        }

        #region Rule Factories

        /// <summary>
        /// Built on first access and reused afterwards; the rule merges BrowsableAttribute(false)
        /// so the grid hides the property.
        /// </summary>
        private static AttributeRule _HidePropertyRule;
        public static AttributeRule HidePropertyRule {
            get {
                EnsureHidePropertyRule();
                return _HidePropertyRule;
            }
        }

        /// <summary>
        /// Built on first access and reused afterwards; the rule merges ReadOnlyAttribute(true)
        /// into the incoming attributes.
        /// </summary>
        private static AttributeRule _ReadOnlyPropertyRule;
        public static AttributeRule ReadOnlyPropertyRule {
            get {
                EnsureReadOnlyPropertyRule();
                return _ReadOnlyPropertyRule;
            }
        }

        private static void EnsureHidePropertyRule() {
            if (_HidePropertyRule == null) {
                _HidePropertyRule = (value, attributes) =>
                                    ExtensionMethods.Merge(new AttributeCollection(new BrowsableAttribute(false)), attributes);
            }
        }

        private static void EnsureReadOnlyPropertyRule() {
            if (_ReadOnlyPropertyRule == null) {
                _ReadOnlyPropertyRule = (value, attributes) =>
                                        ExtensionMethods.Merge(new AttributeCollection(new ReadOnlyAttribute(true)), attributes);
            }
        }

        /// <summary>
        /// The converter type is resolved when the rule is created, so an unknown format throws
        /// InvalidOperationException at that point rather than when a value is shown.
        /// </summary>
        public static AttributeRule FormatPropertyValueRule(string format) {
            Type typeConverterType;
            if (!FormattingTypeConverter.TryGetTypeConverterType(format, out typeConverterType)) {
                const string messageFormat = "Unable to locate type converter for '{0}'";
                var message = string.Format(CultureInfo.InvariantCulture, messageFormat, format);
                throw new InvalidOperationException(message);
            }
            return (value, attributes) => ExtensionMethods.Merge(new AttributeCollection(new TypeConverterAttribute(typeConverterType)), attributes);
        }

        /// <summary>
        /// The returned rule merges a DisplayNameAttribute carrying the given name, so the grid
        /// shows that name.
        /// </summary>
        public static AttributeRule RenamePropertyRule(string name) {
            return (value, attributes) => ExtensionMethods.Merge(new AttributeCollection(new DisplayNameAttribute(name)), attributes);
        }
        
        #endregion
    }
}
