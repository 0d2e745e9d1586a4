using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
  /// <summary>
  /// Extension methods that build per-property rule lists; each rule receives the current
  /// AttributeCollection and returns a replacement for it.
  /// </summary>
  public static class AttributeRuleCollectionExtends
  {
    /// <summary>
    /// Adds the specified attribute rule.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The value.</param>
    /// <param name="rule">The rule.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] IPropertyIdentifier value,
                           [NotNull] AttributeRule rule)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (value == null) throw new ArgumentNullException("value");
      if (rule == null) throw new ArgumentNullException("rule");

      AttributeRuleCollection _match;

      // At most one AttributeRuleCollection exists per property identifier, matched with Equals; a
      // new one is appended only when no existing entry matches.
      if (!TryGetAttributeRules(source, value, out _match))
      {
        _match = new AttributeRuleCollection(value);

        source.Add(_match);
      }

      // Duplicates are checked by reference, so registering the same delegate twice is a no-op,
      // but two separately created rules with identical effect are both kept.
      if (!_match.Contains(rule, ReferenceEqualsComparer<AttributeRule>.Default))
        _match.Add(rule);
    }

    /// <summary>
    /// Adds the property settings.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="rule">The attribute rule.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                           [NotNull] string propertyName, [NotNull] AttributeRule rule)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (ownerType == null) throw new ArgumentNullException("ownerType");
      if (propertyName == null) throw new ArgumentNullException("propertyName");
      if (rule == null) throw new ArgumentNullException("rule");

      // GetProperty finds only public properties and throws AmbiguousMatchException when the name
      // matches more than one, for example through hiding with "new".
      var propertyInfo = ownerType.GetProperty(propertyName);

      if (propertyInfo == null)
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                          "Unable to locate property '{0}' for object type '{1}'",
                                                          propertyName, ownerType.Name));

      // The identifier takes its property type from reflection, so callers cannot record a type
      // that differs from the declared one.
      IPropertyIdentifier _propertyIdentifier = new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType);

      Add(source, _propertyIdentifier, rule);
    }

    /// <summary>
    /// Adds the property settings.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="rule">The attribute rule.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public static void Add<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName,
                                   AttributeRule rule)
    {
      Add(source, typeof(TOwner), propertyName, rule);
    }

    /// <summary>
    /// Adds the specified update property settings delegate.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="propertyIdentifier">The property identifier.</param>
    /// <param name="updatePropertySettingsDelegate">The update property settings delegate.</param>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source,
                           [NotNull] IPropertyIdentifier propertyIdentifier,
                           [NotNull] Func<AttributeCollection, AttributeCollection>
                             updatePropertySettingsDelegate)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (propertyIdentifier == null) throw new ArgumentNullException("propertyIdentifier");
      if (updatePropertySettingsDelegate == null) throw new ArgumentNullException("updatePropertySettingsDelegate");

      // The delegate only sees the attributes; the property value passed to the rule is ignored.
      AttributeRule _rule = ((x, y) => updatePropertySettingsDelegate(y));

      Add(source, propertyIdentifier, _rule);
    }

    /// <summary>
    /// Adds the specified update property settings delegate.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="updatePropertySettingsDelegate">The update property settings delegate.</param>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                           [NotNull] string propertyName,
                           [NotNull] Func<AttributeCollection, AttributeCollection>
                             updatePropertySettingsDelegate)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (ownerType == null) throw new ArgumentNullException("ownerType");
      if (propertyName == null) throw new ArgumentNullException("propertyName");
      if (updatePropertySettingsDelegate == null) throw new ArgumentNullException("updatePropertySettingsDelegate");

      var propertyInfo = ownerType.GetProperty(propertyName);

      if (propertyInfo == null)
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                          "Unable to locate property '{0}' for object type '{1}'",
                                                          propertyName, ownerType.Name));

      Add(source,
          new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType),
          updatePropertySettingsDelegate);
    }

    /// <summary>
    /// Adds the specified update property settings delegate.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="updatePropertySettingsDelegate">The update property settings delegate.</param>
    public static void Add<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName,
                                   Func<AttributeCollection, AttributeCollection>
                                     updatePropertySettingsDelegate)
    {
      // Checked here so a null source fails before typeof(TOwner) and the reflection lookup run.
      if (source == null) throw new ArgumentNullException("source");

      Add(source, typeof(TOwner), propertyName, updatePropertySettingsDelegate);
    }

    /// <summary>
    /// Adds the specified target identifier.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The value.</param>
    /// <param name="attribute">The attribute.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] IPropertyIdentifier value,
                           [NotNull] Attribute attribute)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      // The value argument is not checked here; the inner Add rejects a null value.
      if (attribute == null)
        throw new ArgumentNullException("attribute");

      Add(source, value, GetRule(attribute));
    }

    /// <summary>
    /// Adds the specified owner type.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="attribute">The attribute.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public static void Add([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                           [NotNull] string propertyName, [NotNull] Attribute attribute)
    {
      if (source == null) throw new ArgumentNullException("source");
      if (ownerType == null) throw new ArgumentNullException("ownerType");
      if (propertyName == null) throw new ArgumentNullException("propertyName");
      if (attribute == null) throw new ArgumentNullException("attribute");

      var propertyInfo = ownerType.GetProperty(propertyName);

      if (propertyInfo == null)
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                          "Unable to locate property '{0}' for object type '{1}'",
                                                          propertyName, ownerType.Name));

      IPropertyIdentifier _propertyIdentifier = new PropertyIdentifier(ownerType, propertyName, propertyInfo.PropertyType);

      Add(source, _propertyIdentifier, attribute);
    }

    /// <summary>
    /// Adds the specified property name.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="attribute">The attribute.</param>
    /// <exception cref="InvalidOperationException"></exception>
    public static void Add<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName,
                                   Attribute attribute)
    {
      Add(source, typeof(TOwner), propertyName, attribute);
    }

    private static AttributeRule GetFormatPropertyValueRule(string format)
    {
      var _typeConverterType = default(Type);

      // An unknown format fails when the rule is registered, not later when the grid asks for
      // attributes.
      if (!FormattingTypeConverter.TryGetTypeConverterType(format, out _typeConverterType))
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                          "Unable to locate type converter for '{0}'", format));

      // The TypeConverterAttribute comes first in the merge, so it presumably wins over any
      // converter already present in the incoming attributes.
      return ((value, attributes) =>
         new AttributeCollection(new TypeConverterAttribute(_typeConverterType)).Merge(attributes));
    }

    private static AttributeRule GetHidePropertyRule()
    {
      // Every call creates a new rule delegate, so hiding the same property twice stores two
      // equivalent rules, because the duplicate check compares references.
      return GetRule(new BrowsableAttribute(false));
    }

    private static AttributeRule GetRule(Attribute attribute)
    {
      // The same attribute instance is captured and shared by every evaluation of this rule.
      return ((value, attributes) => (new AttributeCollection(attribute).Merge(attributes)));
    }

    private static AttributeRule GetRenamePropertyRule(string name)
    {
      // A null newName is passed straight to DisplayNameAttribute without a check.
      return GetRule(new DisplayNameAttribute(name));
    }
    
    /// <summary>
    /// Hides the specified property name.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    public static void Hide<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Hide(source, typeof(TOwner), propertyName);
    }

    /// <summary>
    /// Hides the specified owner type.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    public static void Hide([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                            [NotNull] string propertyName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Add(source, ownerType, propertyName, GetHidePropertyRule());
    }

    /// <summary>
    /// Hides the specified property identifier.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="propertyIdentifier">The property identifier.</param>
    public static void Hide([NotNull] this ICollection<AttributeRuleCollection> source,
                            [NotNull] IPropertyIdentifier propertyIdentifier)
    {
      if (source == null) throw new ArgumentNullException("source");

      Add(source, propertyIdentifier, GetHidePropertyRule());
    }

    /// <summary>
    /// Renames the specified property name.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="newName">The new name.</param>
    public static void Rename<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName,
                                      string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Rename(source, typeof(TOwner), propertyName, newName);
    }

    /// <summary>
    /// Renames the specified owner type.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="newName">The new name.</param>
    public static void Rename([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                              [NotNull] string propertyName, string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Add(source, ownerType, propertyName, GetRenamePropertyRule(newName));
    }

    /// <summary>
    /// Renames the specified property identifier.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="propertyIdentifier">The property identifier.</param>
    /// <param name="newName">The new name.</param>
    public static void Rename([NotNull] this ICollection<AttributeRuleCollection> source,
                              [NotNull] IPropertyIdentifier propertyIdentifier, string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Add(source, propertyIdentifier, GetRenamePropertyRule(newName));
    }

    /// <summary>
    /// Formats the specified property name.
    /// </summary>
    /// <typeparam name="TOwner">The type of the owner.</typeparam>
    /// <param name="source">The source.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="newName">The new name.</param>
    public static void Format<TOwner>([NotNull] this ICollection<AttributeRuleCollection> source, string propertyName,
                                      string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Format(source, typeof(TOwner), propertyName, newName);
    }

    /// <summary>
    /// Formats the specified owner type.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="ownerType">Type of the owner.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="newName">The new name.</param>
    public static void Format([NotNull] this ICollection<AttributeRuleCollection> source, [NotNull] Type ownerType,
                              [NotNull] string propertyName, string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Despite the parameter name, newName is the format key looked up by
      // FormattingTypeConverter, not a display name.
      Add(source, ownerType, propertyName, GetFormatPropertyValueRule(newName));
    }

    /// <summary>
    /// Formats the specified property identifier.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="propertyIdentifier">The property identifier.</param>
    /// <param name="newName">The new name.</param>
    public static void Format([NotNull] this ICollection<AttributeRuleCollection> source,
                              [NotNull] IPropertyIdentifier propertyIdentifier, string newName)
    {
      if (source == null) throw new ArgumentNullException("source");

      Add(source, propertyIdentifier, GetFormatPropertyValueRule(newName));
    }

    /// <summary>
    /// Tries the get applicable attribute rules.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static bool TryGetApplicableAttributeRules([NotNull] this IEnumerable<AttributeRuleCollection> source,
                                                      IPropertyIdentifier value,
                                                      out IEnumerable<AttributeRule> result)
    {
      if (source == null) throw new ArgumentNullException("source");

      result = null;

      // Unlike the exact match in TryGetAttributeRules, this gathers rules from every entry whose
      // identifier AppliesTo the value, so several entries can contribute. A rule shared between
      // entries is returned once; a null value returns false with a null result.
      return value != null &&
             source.Where(x => x.PropertyIdentifier.AppliesTo(value))
                   .SelectMany(x => x)
                   .Distinct(ReferenceEqualsComparer<AttributeRule>.Default)
                   .TryGetAny(out result);
    }

    /// <summary>
    /// Tries to get the attribute rules of the specified property identifier.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static bool TryGetAttributeRules([NotNull] this IEnumerable<AttributeRuleCollection> source,
                                            IPropertyIdentifier value,
                                            out AttributeRuleCollection result)
    {
      if (source == null) throw new ArgumentNullException("source");

      result = null;

      // Exact Equals match, used by Add so rules are added to the identifier's own entry rather
      // than to one that merely applies to it.
      return value != null &&
             source.TryGetFirst(x => Equals(x.PropertyIdentifier, value), out result);
    }
  }
}
