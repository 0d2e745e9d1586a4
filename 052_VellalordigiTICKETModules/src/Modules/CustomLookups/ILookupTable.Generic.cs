/*
 * Typed view of a lookup table: a set of cells, each at a row and column, that can be enumerated
 * directly or reached through either axis.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	/// <summary>
	/// Describes a set of lookup values.
	/// </summary>
	public interface ILookupTable<TRow, TColumn, TValue> : IEnumerable<ILookupTableCell<TRow, TColumn, TValue>>
	{
		IEqualityComparer<TColumn> ColumnComparer { get; }
		/// <summary>
		/// Columns is keyed by column with rows as alternate keys, so Columns[c][r] reaches a cell;
		/// Rows swaps the two.
		/// </summary>
		ILookupTableAxis<TColumn, TRow, TRow, TColumn, TValue> Columns { get; }
		IEqualityComparer<TRow> RowComparer { get; }
		ILookupTableAxis<TRow, TColumn, TRow, TColumn, TValue> Rows { get; }
	}
}
