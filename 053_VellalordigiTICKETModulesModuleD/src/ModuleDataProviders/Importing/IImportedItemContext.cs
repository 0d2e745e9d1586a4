/*
 * Bundles what imported items need to present their data: a decoded-object provider, a source of
 * property attributes keyed by property identifier and object, and a formatter.
 */
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities.Providers;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
  public interface IImportedItemContext
  {
    IAssociatedItemProvider<IDecodedObject> DecodedObjectProvider { get; }

    IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection> PropertyAttributesProvider { get; }

    IFormatter ObjectFormatter { get; }
  }
}
