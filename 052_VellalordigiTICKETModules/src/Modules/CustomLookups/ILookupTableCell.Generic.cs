namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	/// <summary>
	/// Describes a value and where it belongs within a Lookup Table.
	/// </summary>
	public interface ILookupTableCell<TRow, TColumn, TCell>
	{
		/// <summary>
		/// Value has type TCell; Row and Column locate the value within the table.
		/// </summary>
		TColumn Column { get; }
		TRow Row { get; }
		TCell Value { get; }
	}
}
