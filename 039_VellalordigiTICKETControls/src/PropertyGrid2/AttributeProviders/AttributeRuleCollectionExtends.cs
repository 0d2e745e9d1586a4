/*
 * Builds and queries per-property lists of attribute rules. Every Add, Hide, Rename and Format
 * overload ends in the Add that takes an IPropertyIdentifier and an AttributeRule, which finds or
 * creates the AttributeRuleCollection for that identifier and appends the rule. Overloads taking
 * an owner type and property name resolve the property by reflection first, and Hide, Rename and
 * Format turn a BrowsableAttribute, a DisplayNameAttribute or a type converter into a rule.
 * TryGetAttributes later gathers every rule that applies to a property and folds them, in order,
 * over that property's default attributes.
 */
using sd = System.Diagnostics;
using sc = System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders
{
    public static class AttributeRuleCollectionExtends
    {
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier value, [Utilities.Annotations.NotNull] AttributeRule rule)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (value == null) { throw new System.ArgumentNullException("value"); }
            if (rule == null) { throw new System.ArgumentNullException("rule"); }

            AttributeRuleCollection comparerCollection;
            // Lookup uses object.Equals on the stored identifier, so an equal identifier built
            // elsewhere reuses the same collection; a new collection is created and added to
            // source only on a miss.
            if (!source.TryGetAttributeRules(value, out comparerCollection))
            {
                comparerCollection = new AttributeRuleCollection(value);
                source.Add(comparerCollection);
            }
            // Duplicates are judged by reference, so the same rule instance is stored once while
            // two separately built rules with identical behavior are both kept; calling Hide
            // twice, for example, adds two rules because each call builds a new one.
            if (!comparerCollection.Contains(rule, Utilities.Comparers.ReferenceEqualsComparer<AttributeRule>.Default))
            {
                comparerCollection.Add(rule);
            }
        }
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName, [Utilities.Annotations.NotNull] AttributeRule rule)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (ownerType == null) { throw new System.ArgumentNullException("ownerType"); }
            if (propertyName == null) { throw new System.ArgumentNullException("propertyName"); }
            if (rule == null) { throw new System.ArgumentNullException("rule"); }

            // Type.GetProperty with only a name sees public properties, instance or static, and
            // throws AmbiguousMatchException when more than one property has that name.
            System.Reflection.PropertyInfo propertyInfo = ownerType.GetProperty(propertyName);
            if (propertyInfo == null) { throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to locate property '{0}' for object type '{1}'", propertyName, ownerType.Name)); }

            // The identifier carries the owner type, the name and the resolved property type.
            PropertyIdentifier propertyIdentifier = new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType);
            source.Add(propertyIdentifier, rule);
        }
        public static void Add<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName, AttributeRule rule)
        {
            // Argument checks are done by the overload this forwards to.
            source.Add(typeof(TOwner), propertyName, rule);
        }
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier propertyIdentifier, [Utilities.Annotations.NotNull] System.Func<System.ComponentModel.AttributeCollection, System.ComponentModel.AttributeCollection> updatePropertySettingsDelegate)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (propertyIdentifier == null) { throw new System.ArgumentNullException("propertyIdentifier"); }
            if (updatePropertySettingsDelegate == null) { throw new System.ArgumentNullException("updatePropertySettingsDelegate"); }

            // The wrapper rule ignores the property value and hands only the current attributes to
            // the delegate, returning whatever collection the delegate builds.
            source.Add(propertyIdentifier, new AttributeRule((x, current) => updatePropertySettingsDelegate(current)));
        }
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName, [Utilities.Annotations.NotNull] System.Func<System.ComponentModel.AttributeCollection, System.ComponentModel.AttributeCollection> updatePropertySettingsDelegate)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (ownerType == null) { throw new System.ArgumentNullException("ownerType"); }
            if (propertyName == null) { throw new System.ArgumentNullException("propertyName"); }
            if (updatePropertySettingsDelegate == null) { throw new System.ArgumentNullException("updatePropertySettingsDelegate"); }

            System.Reflection.PropertyInfo propertyInfo = ownerType.GetProperty(propertyName);
            if (propertyInfo == null) { throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to locate property '{0}' for object type '{1}'", propertyName, ownerType.Name)); }

            source.Add(new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType), updatePropertySettingsDelegate);
        }
        public static void Add<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName, System.Func<System.ComponentModel.AttributeCollection, System.ComponentModel.AttributeCollection> updatePropertySettingsDelegate)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }

            // typeof(TOwner) becomes the owner type; the remaining checks happen in the forwarded
            // call.
            source.Add(typeof(TOwner), propertyName, updatePropertySettingsDelegate);
        }
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier value, [Utilities.Annotations.NotNull] System.Attribute attribute)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (attribute == null) { throw new System.ArgumentNullException("attribute"); }

            // value is not checked here; the rule overload called next throws
            // ArgumentNullException for it. Each call wraps the attribute in a new rule, so adding
            // the same attribute twice yields two rules.
            source.Add(value, GetRule(attribute));
        }
        public static void Add([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName, [Utilities.Annotations.NotNull] System.Attribute attribute)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            if (ownerType == null) { throw new System.ArgumentNullException("ownerType"); }
            if (propertyName == null) { throw new System.ArgumentNullException("propertyName"); }
            if (attribute == null) { throw new System.ArgumentNullException("attribute"); }

            System.Reflection.PropertyInfo propertyInfo = ownerType.GetProperty(propertyName);
            if (propertyInfo == null) { throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to locate property '{0}' for object type '{1}'", propertyName, ownerType.Name)); }

            PropertyIdentifier propertyIdentifier = new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType);
            source.Add(propertyIdentifier, attribute);
        }
        public static void Add<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName, System.Attribute attribute)
        {
            source.Add(typeof(TOwner), propertyName, attribute);
        }

        private static AttributeRule GetFormatPropertyValueRule(string format)
        {
            System.Type typeConverterType;
            // The converter type is resolved when the rule is registered, so an unknown format
            // fails here with InvalidOperationException rather than later when attributes are
            // built.
            if (!FormattingTypeConverter.TryGetTypeConverterType(format, out typeConverterType)) { throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to locate type converter for '{0}'", format)); }
            // The collection holding the new TypeConverterAttribute is the receiver of Merge and
            // the incoming attributes are its argument; a new collection is built on every run of
            // the rule.
            return new AttributeRule((value, attributes) => new System.ComponentModel.AttributeCollection(new System.Attribute[] { new System.ComponentModel.TypeConverterAttribute(typeConverterType) }).Merge(attributes));
        }
        private static AttributeRule GetHidePropertyRule()
        {
            // BrowsableAttribute(false) is what makes a PropertyGrid leave the property out of its
            // listing.
            return GetRule(new System.ComponentModel.BrowsableAttribute(false));
        }
        private static AttributeRule GetRule(System.Attribute attribute)
        {
            // The lambda captures this one attribute instance, so every run of the rule reuses it,
            // while each call to GetRule returns a distinct rule object.
            return new AttributeRule((value, attributes) => new System.ComponentModel.AttributeCollection(new System.Attribute[] { attribute }).Merge(attributes));
        }
        private static AttributeRule GetRenamePropertyRule(string name)
        {
            // DisplayNameAttribute changes the label shown for the property.
            return GetRule(new System.ComponentModel.DisplayNameAttribute(name));
        }


        public static void Hide<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            source.Hide(typeof(TOwner), propertyName);
        }
        public static void Hide([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            // Goes through the owner-type overload, so a name that matches no public property
            // throws InvalidOperationException.
            source.Add(ownerType, propertyName, GetHidePropertyRule());
        }
        public static void Hide([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier propertyIdentifier)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            // No reflection lookup is done here; the identifier is used as given.
            source.Add(propertyIdentifier, GetHidePropertyRule());
        }


        public static void Rename<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            source.Rename(typeof(TOwner), propertyName, newName);
        }
        public static void Rename([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            // newName is passed unchecked to DisplayNameAttribute.
            source.Add(ownerType, propertyName, GetRenamePropertyRule(newName));
        }
        public static void Rename([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier propertyIdentifier, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            source.Add(propertyIdentifier, GetRenamePropertyRule(newName));
        }


        public static void Format<TOwner>([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, string propertyName, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            source.Format(typeof(TOwner), propertyName, newName);
        }
        public static void Format([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] System.Type ownerType, [Utilities.Annotations.NotNull] string propertyName, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            // The string argument is passed as the format to GetFormatPropertyValueRule, so a
            // format with no converter throws before anything is added.
            source.Add(ownerType, propertyName, GetFormatPropertyValueRule(newName));
        }
        public static void Format([Utilities.Annotations.NotNull] this System.Collections.Generic.ICollection<AttributeRuleCollection> source, [Utilities.Annotations.NotNull] IPropertyIdentifier propertyIdentifier, string newName)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }
            source.Add(propertyIdentifier, GetFormatPropertyValueRule(newName));
        }



        public static bool TryGetApplicableAttributeRules([Utilities.Annotations.NotNull] this System.Collections.Generic.IEnumerable<AttributeRuleCollection> source, IPropertyIdentifier value, out System.Collections.Generic.IEnumerable<AttributeRule> result)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }

            result = null;

            // A null identifier returns false with result left null. Collections are selected with
            // AppliesTo rather than the Equals test used by TryGetAttributeRules, their rules are
            // flattened into one sequence, and a rule instance found in more than one collection
            // is kept once.
            return
                (value != null)
                && source
                    .Where(x => x.PropertyIdentifier.AppliesTo(value))
                    .SelectMany(x => x)
                    .Distinct(Utilities.Comparers.ReferenceEqualsComparer<AttributeRule>.Default)
                    .TryGetAny(out result);
        }
        public static bool TryGetAttributeRules([Utilities.Annotations.NotNull] this System.Collections.Generic.IEnumerable<AttributeRuleCollection> source, IPropertyIdentifier value, out AttributeRuleCollection result)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }

            result = null;

            // Takes the first collection whose identifier equals value; since Add creates a
            // collection only on a miss, source filled through Add holds at most one per
            // identifier.
            return
                (value != null)
                && source
                    .TryGetFirst(x => object.Equals(x.PropertyIdentifier, value), out result);
        }


        public static bool TryGetAttributes([Utilities.Annotations.NotNull] this System.Collections.Generic.IEnumerable<AttributeRuleCollection> source, IPropertyIdentifier propertyIdentifier, object value, out System.ComponentModel.AttributeCollection attributes)
        {
            if (source == null) { throw new System.ArgumentNullException("source"); }

            // attributes stays null, and false is returned, when no rule applies, even if the
            // property has default attributes.
            attributes = null;
            System.Collections.Generic.IEnumerable<AttributeRule> attributeRules;
            if ((propertyIdentifier != null)
                && source.TryGetApplicableAttributeRules(propertyIdentifier, out attributeRules))
            {
                // The fold starts from the identifier's default attributes for this value.
                attributes = propertyIdentifier.GetDefaultAttributes(value);
                // Each rule receives the collection produced by the previous one; with a Hide rule
                // then a Rename rule, the first returns BrowsableAttribute(false) merged with the
                // defaults and the second merges a DisplayNameAttribute into that result.
                attributes = attributeRules.Aggregate
                (
                    attributes,
                    (current, rule) => rule(value, current)
                );
            }
            // Applicable rules that end with an empty collection also give false.
            return (attributes != null) && (attributes.Count > 0);
        }
    }
}
