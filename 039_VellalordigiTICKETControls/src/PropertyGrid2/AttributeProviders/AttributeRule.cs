/*
 * A rule takes a property's value and its current attributes and returns the attributes to use.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders {
    public delegate AttributeCollection AttributeRule(object value, AttributeCollection attributes);
}
