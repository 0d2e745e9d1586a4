/*
 * Lists the storage kinds that table column definitions choose from.
 */
namespace Vellalor.Activity.Exporting.TELLEFEN {

	public enum ILeadsDbType {
		Character,
		Numeric,
		DateTime,
		Memo,
		Float,
		Date,
	}

}
