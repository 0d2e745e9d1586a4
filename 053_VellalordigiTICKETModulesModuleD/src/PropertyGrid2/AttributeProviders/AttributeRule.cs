/*
 * Given a property value and its current attributes, returns the attribute collection to use.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
  public delegate AttributeCollection AttributeRule(object value, AttributeCollection attributes);
}
