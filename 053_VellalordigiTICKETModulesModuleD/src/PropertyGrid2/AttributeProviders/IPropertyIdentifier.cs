/*
 * Names a property by its owner type, its name and its type.
 */
using System;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
  public interface IPropertyIdentifier
  {
    Type OwnerType { get; }

    string PropertyName { get; }

    Type PropertyType { get; }
  }
}
