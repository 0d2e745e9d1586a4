/*
 * Database object that supplies its own select filter.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
	public interface IDatabaseSelectable : IDatabaseObject {
		Supporting.Xsql.SelectFilter SelectFilter {
			get;
		}
	}
}
