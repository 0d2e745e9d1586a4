/*
 * Identifies a property by its owner type, its name and its value type.
 */
using System;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders {
    public interface IPropertyIdentifier {
        Type OwnerType { get; }
        string PropertyName { get; }
        Type PropertyType { get; }
    }
}
