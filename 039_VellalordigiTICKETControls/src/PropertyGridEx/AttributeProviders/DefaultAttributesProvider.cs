/*
 * Builds the attribute set a property grid uses for one property. Each call combines three
 * sources: the fixed attributes given to the constructor, an optional Browsable flag taken from
 * the property's current value, and whatever an optional IPropertyAttributesProvider returns for
 * that property. GetDefaultAttributes builds the base set first. It then asks the provider, keyed
 * by the owner's runtime type, the property name and the property type, and passes the current
 * value too. A non-empty answer is merged with the base set. Otherwise the base set is returned
 * alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx.AttributeProviders
{
  class DefaultAttributesProvider : IDefaultAttributesProvider<PropertyDescriptor>
  {
    #region Fields
    private Attribute[] _DefaultAttributes;
    private IPropertyAttributesProvider _PropertyAttributesProvider;
    #endregion

    #region Properties
    /// <summary>
    /// The constructor sets this to true, so null-valued properties are hidden unless a caller
    /// turns it off.
    /// </summary>
    public bool HideNull { get; set; }
    #endregion

    #region Constructors
    public DefaultAttributesProvider(IPropertyAttributesProvider propertyAttributesProvider, params Attribute[] defaultAttributes)
    {
      HideNull = true;
      _PropertyAttributesProvider = propertyAttributesProvider;
      // An explicit null passed for the params array becomes an empty array, so
      // GetDefaultAttributesBase can always copy it.
      _DefaultAttributes = defaultAttributes ?? new Attribute[0];
    }
    #endregion

    #region Methods
    public AttributeCollection GetDefaultAttributes(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor)
    {
      var defaultAttributes = GetDefaultAttributesBase(owningTypeDescriptor, descriptor);

      AttributeCollection attributes;

      // Provider attributes are used only when TryGetAttributes reports a non-empty collection; in
      // every other case the base set is returned unchanged.
      return TryGetAttributes(owningTypeDescriptor, descriptor, out attributes) ? attributes.Merge(defaultAttributes) : defaultAttributes;
    }
    private AttributeCollection GetDefaultAttributesBase(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor)
    {
      var attributes = new List<Attribute>(_DefaultAttributes);

      if (HideNull)
      {
        // The current value decides visibility: a null value yields Browsable(false), and any
        // other value yields Browsable(true).
        attributes.Add(new BrowsableAttribute(HasValue(owningTypeDescriptor, descriptor)));
      }

      return new AttributeCollection(attributes.ToArray());
    }
    private bool TryGetAttributes(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor, out AttributeCollection attributes)
    {
      attributes = null;

      if (_PropertyAttributesProvider != null)
      {
        var propertyOwner = owningTypeDescriptor.GetPropertyOwner(descriptor);
        // The key uses propertyOwner.GetType(), the runtime type, rather than the descriptor's
        // component type, and the property value is read on every call. A false return discards
        // anything the provider wrote to the out parameter.
        if (!_PropertyAttributesProvider.TryGetPropertyAttributes(new PropertyIdentifier(propertyOwner.GetType(), descriptor.Name, descriptor.PropertyType), descriptor.GetValue(propertyOwner), out attributes))
        {
          attributes = null;
        }
      }

      // An empty collection counts the same as no answer.
      return attributes != null && attributes.Count > 0;
    }
    private static bool HasValue(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor)
    {
      var propertyOwner = owningTypeDescriptor.GetPropertyOwner(descriptor);
      return descriptor.GetValue(propertyOwner) != null;
    }
    #endregion
  }
}
