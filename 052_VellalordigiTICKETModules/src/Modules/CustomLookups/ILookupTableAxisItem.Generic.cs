/*
 * One row or column of a typed lookup table: its Key on the parent axis and a read-only map from
 * the other axis's key to the cell there.
 */
using Vellalor.digiTICKET.Utilities;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	public interface ILookupTableAxisItem<TKey, TAltKey, TRow, TColumn, TCell> : IReadOnlyDictionary<TAltKey, ILookupTableCell<TRow, TColumn, TCell>>, IChildOf<ILookupTableAxis<TKey, TAltKey, TRow, TColumn, TCell>>
	{
		TKey Key { get; }
	}
}
