/*
 * Returns a column's plain value from a record, with no aggregation, using the record accessor the
 * base constructor builds from the owner type and column name.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal class QueryColumnDetail: QueryColumnDetailBase
	{
		#region Constructors

		public QueryColumnDetail(QueryColumn column, int outputOrdinal, Type ownerObjectType)
			:base(column, outputOrdinal, ownerObjectType)
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="record">The @record.</param>
		/// <returns></returns>
		public Object GetValue(IRecord record)
		{
			return ValueFromRecord(record);
		}

		#endregion Methods
	}
}
