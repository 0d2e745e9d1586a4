/*
 * One axis of a typed lookup table, mapping each key on that axis to an item holding the cells
 * that share the key, indexed in turn by the other axis's key.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	public interface ILookupTableAxis<TKey, TAltKey, TRow, TColumn, TCell> : IReadOnlyDictionary<TKey, ILookupTableAxisItem<TKey, TAltKey, TRow, TColumn, TCell>>, IChildOf<ILookupTable<TRow, TColumn, TCell>>
	{
		IEqualityComparer<TAltKey> AltKeyComparer { get; }
		IEqualityComparer<TKey> KeyComparer { get; }
		ILookupTable<TRow, TColumn, TCell> LookupTable { get; }

		/// <summary>
		/// Returns the cell's coordinate on the other axis, the key type used inside an axis item.
		/// </summary>
		[MustUseReturnValue]
		TAltKey GetLookupTableCellAltKey([NotNull] ILookupTableCell<TRow, TColumn, TCell> value);
		/// <summary>
		/// Returns the cell's coordinate on this axis, the same type as this dictionary's keys.
		/// </summary>
		[MustUseReturnValue]
		TKey GetLookupTableCellKey([NotNull] ILookupTableCell<TRow, TColumn, TCell> value);
	}
}
