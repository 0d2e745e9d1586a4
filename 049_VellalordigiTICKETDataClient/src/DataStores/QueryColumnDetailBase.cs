/*
 * Shared base for query column details: it holds a column's name, output position and owner type,
 * and builds once, at construction, the accessor that reads that column's value from a record.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal abstract class QueryColumnDetailBase
	{
		public int OutputOrdinal { get; private set; }
		public Type OwnerObjectType { get; private set; }
		protected RecordPredicates.ValueFromRecord ValueFromRecord { get; private set; }
		public string Name { get; private set; }

		protected QueryColumnDetailBase([NotNull] QueryColumn column, int outputOrdinal, Type ownerObjectType)
		{
			// Both arguments are required because the accessor is derived from them.
			if (column == null) { throw new ArgumentNullException("column"); }
			if (ownerObjectType == null) { throw new ArgumentNullException("ownerObjectType"); }

			Name = column.Name;
			OutputOrdinal = outputOrdinal;
			OwnerObjectType = ownerObjectType;
			ValueFromRecord = RecordPredicates.ValueFromRecordProvider.GetValueFromRecord(ownerObjectType, column.Name);
		}
	}
}
