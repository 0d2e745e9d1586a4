using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
	/// <summary>
	/// Gives the attributes (shown, read-only, converter …) of a property of an imported object.
	/// </summary>
	public interface IPropertyAttributesProvider : IAssociatedItemProvider<IPropertyIdentifier, Object, AttributeCollection>
	{
	}
}
