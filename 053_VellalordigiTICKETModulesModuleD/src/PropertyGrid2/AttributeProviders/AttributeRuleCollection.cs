/*
 * Keeps a list of AttributeRule items tied to one IPropertyIdentifier, which is fixed at
 * construction. Adding, removing and indexing behave as in Collection<T>.
 */
using System.Collections.ObjectModel;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
    public sealed class AttributeRuleCollection : Collection<AttributeRule>
    {
        internal IPropertyIdentifier PropertyIdentifier { get => this._PropertyIdentifier; private set => this._PropertyIdentifier = value; }
        private IPropertyIdentifier _PropertyIdentifier;

        public AttributeRuleCollection(IPropertyIdentifier propertyIdentifier)
        {
            PropertyIdentifier = propertyIdentifier;
        }
    }
}
