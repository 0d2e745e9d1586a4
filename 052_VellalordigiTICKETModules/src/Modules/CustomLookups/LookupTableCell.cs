/*
 * Holds one lookup-table cell as an untyped row key, column key and value, set once by the
 * constructor; Cast copies them into a typed cell.
 */
namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	/// <summary>
	/// One cell of a lookup table: its row key, column key and value.
	/// </summary>
	public class LookupTableCell : ILookupTableCell
	{
		public LookupTableCell(object row, object column, object value)
		{
			Row = row;
			Column = column;
			Value = value;
		}

		public object Column { get; private set; }

		public object Row { get; private set; }

		public object Value { get; private set; }

		public ILookupTableCell<TRow, TColumn, TCell> Cast<TRow, TColumn, TCell>()
		{
			// Each member is unboxed or cast directly, so a value of another type throws
			// InvalidCastException.
			return new Typed<TRow, TColumn, TCell> { Row = (TRow)Row, Column = (TColumn)Column, Value = (TCell)Value };
		}

		private class Typed<TRow, TColumn, TCell> : ILookupTableCell<TRow, TColumn, TCell>
		{
			public TColumn Column { get; set; }

			public TRow Row { get; set; }

			public TCell Value { get; set; }
		}
	}
}
