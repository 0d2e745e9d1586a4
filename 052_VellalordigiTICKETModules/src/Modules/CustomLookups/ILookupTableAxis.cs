/*
 * Untyped form of a lookup table axis, mapping object keys to axis items and holding the comparers
 * for its keys and alternate keys.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	public interface ILookupTableAxis : IReadOnlyDictionary<object, ILookupTableAxisItem>, IChildOf<ILookupTable>
	{
		IEqualityComparer AltKeyComparer { get; }
		IEqualityComparer KeyComparer { get; }
		ILookupTable LookupTable { get; }

		/// <summary>
		/// Both key readers are annotated never to return null.
		/// </summary>
		[MustUseReturnValue, NotNull]
		object GetLookupTableCellAltKey([NotNull] ILookupTableCell value);
		[MustUseReturnValue, NotNull]
		object GetLookupTableCellKey([NotNull] ILookupTableCell value);
	}
}
