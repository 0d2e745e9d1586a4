/*
 * Untyped form of a lookup table that converts to and from XML and reports its row, column and
 * value types at run time; Cast yields the typed view.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	/// <summary>
	/// Describes a set of lookup values.
	/// </summary>
	public interface ILookupTable : IXmlConvertible, IEnumerable<ILookupTableCell>
	{
		/// <summary>
		/// The comparers decide when two row or column keys count as the same key.
		/// </summary>
		IEqualityComparer ColumnComparer { get; }
		ILookupTableAxis Columns { get; }
		Type ColumnType { get; }
		IEqualityComparer RowComparer { get; }
		ILookupTableAxis Rows { get; }
		Type RowType { get; }
		Type ValueType { get; }

		ILookupTable<TRow, TColumn, TCell> Cast<TRow, TColumn, TCell>();
	}
}
