/*
 * Holds one stored record while a query predicate is checked against it, so comparisons read only
 * as much of the record as they need. A primary-key check uses the record's key directly. A check
 * on an indexed value reads the record's indexed values once and keeps them. A check on any other
 * column reads the full object once, through the connection, and reuses it for later checks.
 */
using System.Collections;
using System.Collections.Generic;


namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates
{
	internal class RecordPredicateContext
	{
		#region Fields

		private IReadOnlyDictionary<string, object> _IndexedValues = null;
		private IDatabaseObject _Value = null;

		private Connections.IdtdConnection _Connection;
		private DataStores.IRecord _Record;
		private QueryPredicate _QueryPredicate;
		#endregion


		#region Properties

		public Connections.IdtdConnection Connection
		{
			get { return _Connection; }
			private set { _Connection = value; }
		}

		public DataStores.IRecord Record
		{
			get { return _Record; }
			private set { _Record = value; }
		}

		public QueryPredicate QueryPredicate
		{
			get { return _QueryPredicate; }
			private set { _QueryPredicate = value; }
		}

		private IReadOnlyDictionary<string, object> IndexedValues
		{
			get
			{
				// Read through the connection on first use only, so predicates that test only the
				// primary key never touch the indexed values.
				if (_IndexedValues == null)
				{
					_IndexedValues = Record.GetIndexedValues(Connection);
				}
				return _IndexedValues;
			}
		}

		public IDatabaseObject Value
		{
			get
			{
				if (_Value == null)
				{
					// The full object is read only when a column without an index is compared, and
					// then kept for the rest of the checks.
					_Value = Record.Read(Connection);
				}
				return _Value;
			}
		}
		#endregion


		#region Constructors

		internal RecordPredicateContext(Connections.IdtdConnection connection, DataStores.IRecord record, QueryPredicate queryPredicate)
		{
			Connection = connection;
			Record = record;
			QueryPredicate = queryPredicate;
		}
		#endregion


		#region Functions

		public bool PrimaryKeyEquals(string value)
		{
			// Compares the given text with the key's string form, ignoring case: "ab12" matches a
			// key whose ToString() is "AB12".
			return string.Equals(value, this.Record.PrimaryKeyValue.ToString(), System.StringComparison.OrdinalIgnoreCase);
		}

		public bool IndexedValueEquals(string key, object value, IEqualityComparer comparer)
		{
			// The key must name an indexed value of this record, or the dictionary lookup throws
			// KeyNotFoundException.
			return comparer.Equals(value, this.IndexedValues[key]);
		}

		public bool NonIndexedValueEquals(Data.DataFramework.Supporting.Attributes.ColumnProperties.ColumnPropertyBase column, object value)
		{
			// The column reads its value from the full object, and the column's own comparer
			// decides equality.
			var comparedTo = column.GetValue(this.Value);
			return column.Comparer.Equals(value, comparedTo);
		}
		#endregion
	}
}
