/*
 * Abstract base for providers that look up an AttributeCollection from a property identifier and a
 * value; subclasses implement TryGetItem and can use SetAttribute to swap one attribute type.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders
{
  public abstract class PropertyAttributesProviderBase : IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection>
  {
    public abstract bool TryGetItem(IPropertyIdentifier propertyIdentifier, object value, out AttributeCollection attributes);

    /// <summary>
    /// Applies Except for TAttribute to the collection, then Merge with value, and returns the
    /// resulting collection.
    /// </summary>
    protected static AttributeCollection SetAttribute<TAttribute>(TAttribute value, AttributeCollection attributes) where TAttribute : Attribute
    {
      return attributes.Except<TAttribute>().Merge(value);
    }
  }
}
