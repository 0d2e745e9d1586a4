using System;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	/// <summary>
	/// Shared base for query columns: holds the column name, its output position and the accessor
	/// that reads the named property from a record of the owner type.
	/// </summary>
	internal abstract class QueryColumnDetailBase
	{
		#region Members

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the ordinal position of the column in the results.
		/// </summary>
		public int OutputOrdinal { get; private set; }

		/// <summary>
		/// Gets the type of the owner object.
		/// </summary>
		public Type OwnerObjectType { get; private set; }

		/// <summary>
		/// Gets the function to get the value from a Record.
		/// </summary>
		protected ValueFromRecord ValueFromRecord { get; private set; }

		#endregion Members

		#region Constructors

		protected QueryColumnDetailBase([NotNull]QueryColumn column, int outputOrdinal, Type ownerObjectType)
		{
			if (column == null) throw new ArgumentNullException("column");
			if (ownerObjectType == null) throw new ArgumentNullException("ownerObjectType");

			Name = column.Name;
			OutputOrdinal = outputOrdinal;
			OwnerObjectType = ownerObjectType;

			// The accessor is resolved once here, so each record read reuses it instead of looking
			// the property up again.
			ValueFromRecord = ValueFromRecordProvider.GetValueFromRecord(ownerObjectType, column.Name);
		}

		#endregion Constructors
	}
}
