namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	/// <summary>
	/// Describes a value and where it belongs within a Lookup Table.
	/// </summary>
	public interface ILookupTableCell
	{
		object Column { get; }
		object Row { get; }
		object Value { get; }

		/// <summary>
		/// This gives a typed view of the same cell.
		/// </summary>
		ILookupTableCell<TRow, TColumn, TCell> Cast<TRow, TColumn, TCell>();
	}
}
