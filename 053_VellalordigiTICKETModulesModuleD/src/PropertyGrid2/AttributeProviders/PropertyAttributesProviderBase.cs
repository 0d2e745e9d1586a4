/*
 * Base for providers that map a property identifier and object to an attribute collection, usable
 * as import attribute providers.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
    public abstract class PropertyAttributesProviderBase : AssociatedItemProviderBase<IPropertyIdentifier, object, AttributeCollection>, ModuleDataProviders.Importing.IPropertyAttributesProvider
    {
        protected static AttributeCollection SetAttribute<TAttribute>(TAttribute value, AttributeCollection attributes)
            where TAttribute : Attribute
        {
            // Drops attributes of type TAttribute, then merges in value, replacing any earlier
            // one.
            return attributes.Except<TAttribute>().Merge(value);
        }
    }
}
