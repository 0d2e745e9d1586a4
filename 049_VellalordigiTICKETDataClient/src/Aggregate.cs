/*
 * Static helpers that build a query column for the given column name, tagged with a maximum,
 * minimum or no aggregate.
 */
namespace Vellalor.digiTICKET.Data.Client
{
	public static class Aggregate
	{
		public static DataStores.QueryColumn Max(string columnName)
		{
			return new DataStores.QueryColumn(columnName, ColumnAggregate.Max);
		}

		public static DataStores.QueryColumn Min(string columnName)
		{
			return new DataStores.QueryColumn(columnName, ColumnAggregate.Min);
		}

		public static DataStores.QueryColumn None(string columnName)
		{
			return new DataStores.QueryColumn(columnName, ColumnAggregate.None);
		}
	}
}
