/*
 * Reads a single, non-aggregated column value from a record through the accessor set up by the
 * base class.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal class QueryColumnDetail : QueryColumnDetailBase
	{
		public QueryColumnDetail(QueryColumn column, int outputOrdinal, Type ownerObjectType) : base(column, outputOrdinal, ownerObjectType) { }

		public object GetValue(IRecord record)
		{
			return ValueFromRecord(record);
		}
	}
}
