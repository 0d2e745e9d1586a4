using System;
using System.Reflection;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;

namespace Vellalor.digiTICKET.Data.Client.DataStores
{
	internal class QueryAggregateColumnDetail: QueryColumnDetailBase
	{
		#region Members

		/// <summary>
		/// Gets the object that aggregates the values.
		/// </summary>
		private IColumnAggregator _ColumnAggregator;
		/// <summary>
		/// Gets the resulting calculation of the <see cref="QueryColumn"/> and its deliverables.
		/// </summary>
		public object AggregateValue { get { return _ColumnAggregator.Value; } }

		/// <summary>
		/// Gets the type of Aggregate that should be performed.
		/// </summary>
		public ColumnAggregate ColumnAggregate { get; private set; }

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="QueryAggregateColumnDetail"/> class.
		/// </summary>
		/// <param name="column">The <see cref="QueryColumn"/> to base this <see cref="QueryAggregateColumnDetail"/> on.</param>
		/// <param name="outputOrdinal">The <see cref="QueryColumn"/>'s ordinal position in the results.</param>
		/// <param name="ownerObjectType">The <see cref="Type"/> that should own the properties specified by <see cref="QueryColumn"/>.</param>
		public QueryAggregateColumnDetail(QueryColumn column, int outputOrdinal, Type ownerObjectType)
			: base(column, outputOrdinal, ownerObjectType)
		{
			ColumnAggregate = column.ColumnAggregate;
			_ColumnAggregator = CreateAggregator(ownerObjectType, column);
		}

		/// <summary>
		/// Keeps whichever value compares lower, so it serves the Min aggregate; on a tie the
		/// current value is kept.
		/// </summary>
		private static readonly Func<IComparable, IComparable, IComparable> UseNonNull = (current, value) => current == null ? value : value == null ? current : current.CompareTo(value) <= 0
																												? current
																												: value;
		/// <summary>
		/// Keeps whichever value compares higher, so it serves the Max aggregate; on a tie the
		/// current value is kept.
		/// </summary>
		private static readonly Func<IComparable, IComparable, IComparable> UseNotNull = (current, value) => current == null ? value : value == null ? current : current.CompareTo(value) >= 0
																									? current
																									: value;

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Aggregates the specified @record.
		/// </summary>
		/// <param name="record">The @record.</param>
		public void Aggregate(IRecord record)
		{
			_ColumnAggregator.Aggregate(ValueFromRecord(record));
		}

		private static IColumnAggregator CreateAggregator(Type ownerType, QueryColumn column)
		{
			// Only columns that ask for an aggregate may build one; plain columns belong in
			// QueryColumnDetail.
			if (column.ColumnAggregate == ColumnAggregate.None) throw new ArgumentException("aggregatorType");

			// Only public instance properties are accepted, so a missing or static property fails
			// here at construction rather than on the first record.
			PropertyInfo propertyInfo = ownerType.GetProperty(column.Name, BindingFlags.Public | BindingFlags.Instance);
			if (propertyInfo == null)
				throw new InvalidOperationException(string.Format("Type '{0}' does not have property '{1}'", ownerType.Name, column.Name));

			switch (column.ColumnAggregate)
			{
				case ColumnAggregate.Min:
					// Min and Max compare values through IComparable, so the property type must
					// implement it.
					if (!typeof(IComparable).IsAssignableFrom(propertyInfo.PropertyType)) throw new NotSupportedException();
					return new ComparableAggregator(UseNonNull);
				case ColumnAggregate.Max:
					if (!typeof(IComparable).IsAssignableFrom(propertyInfo.PropertyType)) throw new NotSupportedException();
					return new ComparableAggregator(UseNotNull);
				// Count needs no comparison, so any property type is accepted.
				case ColumnAggregate.Count:
					return new CountAggregator();
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		#endregion Methods

		#region ColumnAggregator

		private interface IColumnAggregator
		{
			object Value { get; }

			void Aggregate(object value);
		}

		private class ComparableAggregator : IColumnAggregator
		{
			#region Members

			private readonly Func<IComparable, IComparable, IComparable> _Aggregate;
			private IComparable _Value;
			private bool _ValueSet;

			/// <summary>
			/// Before any record is aggregated, this is null.
			/// </summary>
			public object Value { get { return _Value; } }

			#endregion Members

			#region Constructors

			public ComparableAggregator(Delegate aggregate)
			{
				if (aggregate == null) throw new ArgumentNullException("aggregate");
				_Aggregate = (Func<IComparable, IComparable, IComparable>)aggregate;
			}

			#endregion Constructors

			#region Methods

			public void Aggregate(object value)
			{
				// The first value is stored as is; later values go through the comparison
				// delegate. A null first value stays null until a later value replaces it, and
				// the delegates pass over null values rather than compare them.
				var comparable = (IComparable)value;
				_Value = _ValueSet
							? _Aggregate(_Value, comparable)
							: comparable;
				_ValueSet = true;
			}

			#endregion Methods
		}

		/// <summary>
		/// Counts every record passed in, including ones whose value is null; with no records the
		/// result is 0.
		/// </summary>
		private class CountAggregator : IColumnAggregator
		{
			#region Members

			private int _Value;
			public object Value { get { return _Value; } }

			#endregion Members

			#region Methods

			public void Aggregate(object value)
			{
				_Value++;
			}

			#endregion Methods
		}

		#endregion ColumnAggregator
	}
}
