/*
 * Computes a running minimum or maximum over one query column. The constructor looks up the
 * column's property on the owner type, requires it to be IComparable and picks a comparison
 * delegate. Each Aggregate call reads the column value from a record and folds it into the
 * aggregator, whose result AggregateValue returns.
 */
using System;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Data.Client.DataStores;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal class QueryAggregateColumnDetail : QueryColumnDetailBase
	{
		private interface IColumnAggregator
		{
			object Value { get; }
			void Aggregate(object value);
		}

		/// <summary>
		/// Keeps the first value seen as it is, then combines each further value with the current
		/// one through the delegate.
		/// </summary>
		private class ComparableAggregator : IColumnAggregator
		{
			private readonly Func<IComparable, IComparable, IComparable> _Aggregate;
			private IComparable _Value;
			private bool _ValueSet;

			public object Value
			{
				get
				{
					return _Value;
				}
			}

			public ComparableAggregator(Delegate aggregate)
			{
				if (aggregate == null) { throw new ArgumentNullException("aggregate"); }
				_Aggregate = (Func<IComparable, IComparable, IComparable>)aggregate;
			}

			public void Aggregate(object value)
			{
				var v = (IComparable)value;
				_Value = (!_ValueSet) ? v : _Aggregate(_Value, v);
				_ValueSet = true;
			}
		}

		private IColumnAggregator _ColumnAggregator = null;

		public object AggregateValue
		{
			get
			{
				// Null until the first Aggregate call.
				return _ColumnAggregator.Value;
			}
		}

		public ColumnAggregate ColumnAggregate { get; private set; }

		public QueryAggregateColumnDetail(QueryColumn column, int outputOrdinal, Type ownerObjectType)
			: base(column, outputOrdinal, ownerObjectType)
		{
			ColumnAggregate = column.ColumnAggregate;
			_ColumnAggregator = CreateAggregator(ownerObjectType, column);
		}

		public void Aggregate(IRecord record)
		{
			_ColumnAggregator.Aggregate(ValueFromRecord(record));
		}

		private static IColumnAggregator CreateAggregator(Type ownerType, QueryColumn column)
		{
			// Columns without an aggregate are rejected here, before any property lookup.
			if (column.ColumnAggregate == ColumnAggregate.None) { throw new ArgumentException("aggregatorType"); }

			// Property names match case-insensitively against public instance properties.
			var columnProperty = ownerType.GetProperty(column.Name, BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.Instance);
			if (columnProperty == null)
			{
				throw new InvalidOperationException(string.Format("Type '{0}' does not have property '{1}'", ownerType.Name, column.Name));
			}

			if (typeof(IComparable).IsAssignableFrom(columnProperty.PropertyType))
			{
				return new ComparableAggregator(GetAggregateDelegate(columnProperty.PropertyType, column.ColumnAggregate));
			}
			throw new NotSupportedException();
		}

		private static Delegate GetAggregateDelegate(Type columnType, ColumnAggregate aggregate)
		{
			if (typeof(IComparable).IsAssignableFrom(columnType))
			{
				switch (aggregate)
				{
					case ColumnAggregate.None: throw new ArgumentException("aggregatorType");
					case ColumnAggregate.Min:
						// Nulls never win over a value, and on ties the current value is kept. For
						// current 3 and value 5, CompareTo returns a negative number, which is
						// below 1, so 3 stays.
						return new Func<IComparable, IComparable, IComparable>((current, value) => { return current == null ? value : value == null ? current : (current.CompareTo(value) < 1) ? current : value; });
					case ColumnAggregate.Max:
						// The same null rule applies and ties keep the current value. For current
						// 3 and value 5, CompareTo is negative, so 5 replaces it.
						return new Func<IComparable, IComparable, IComparable>((current, value) => { return current == null ? value : value == null ? current : (current.CompareTo(value) > -1) ? current : value; });
					default:
						throw new ArgumentOutOfRangeException("aggregate");
				}
			}
			throw new NotSupportedException();
		}
	}
}
