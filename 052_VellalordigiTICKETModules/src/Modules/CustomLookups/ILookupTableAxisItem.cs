/*
 * Untyped form of an axis item, with object keys and cells.
 */
using Vellalor.digiTICKET.Utilities;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	public interface ILookupTableAxisItem : IReadOnlyDictionary<object, ILookupTableCell>, IChildOf<ILookupTableAxis>
	{
		object Key { get; }
	}
}
