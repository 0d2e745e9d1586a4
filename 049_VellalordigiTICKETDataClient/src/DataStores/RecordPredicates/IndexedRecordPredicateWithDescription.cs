/*
 * Filters records by one indexed column, matching either a single value or any value in a
 * collection. Each constructor captures the column's comparer and name in an IndexedValuePredicate
 * closure and builds a readable description. IsMatch then runs that closure against the record's
 * IndexedValues, so the column is looked up by name on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
	internal class IndexedRecordPredicateWithDescription : RecordPredicateWithDescriptionBase
	{
		private           string              _Description;
		private           ICollection         m_IndexedValues;
		private           IndexedValuePredicate m_IndexedValuePredicate;

		public ICollection IndexedValues
		{
			get { return m_IndexedValues; }
			private set { m_IndexedValues = value; }
		}

		public IndexedValuePredicate IndexedValuePredicate
		{
			get
			{
				return m_IndexedValuePredicate;
			}

			private set
			{
				m_IndexedValuePredicate = value;
			}
		}

		public override string Description
		{
			get
			{
				return this._Description;
			}
		}
		
		/// <summary>
		/// Rejects null values and values the column property reports as empty. A string column
		/// gets a quoted description, for example Name = "Smith", while other types are unquoted,
		/// as in Id = 5.
		/// </summary>
		public IndexedRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, object value, Type[] knownTypes) : base(objectType, knownTypes)
		{
			if (columnProperty == null)
				throw new ArgumentNullException("columnProperty");
			if (value == null)
				throw new ArgumentNullException("value");
			if (columnProperty.IsNullOrEmpty(value))
				throw new ArgumentException("Value is null or empty", "value");

			IEqualityComparer comparer = GetComparer(columnProperty);
			string            key      = columnProperty.Name;

			// The value, comparer and key are fixed at construction, so the closure only indexes
			// and compares per record.
			IndexedValuePredicate = indexedValues => comparer.Equals(value, indexedValues[key]);
			
			this._Description = columnProperty.Type != typeof(string)
				? String.Format(CultureInfo.InvariantCulture, "{0} = {1}",   columnProperty, value)
				: String.Format(CultureInfo.InvariantCulture, "{0} = \"{1}\"", columnProperty, value);
		}

		/// <summary>
		/// Unlike the single-value form, this one does not check whether the collection is empty.
		/// </summary>
		public IndexedRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, ICollection values, Type[] knownTypes) : base(objectType, knownTypes)
		{
			if (columnProperty == null)
				throw new ArgumentNullException("columnProperty");
			if (values == null)
				throw new ArgumentNullException("values");
			
			IEqualityComparer comparer = GetComparer(columnProperty);
			string            key      = columnProperty.Name;

			IndexedValuePredicate = indexedValues =>
			{
				object indexedValue = indexedValues[key];
				return values.GetAny(x => comparer.Equals(x, indexedValue));
			};

			// For string columns the join separator adds the inner quotes and the format adds the
			// outer ones: values a and b give Name IN ("a", "b"). Numbers 1 and 2 give Id IN (1,
			// 2).
			this._Description = columnProperty.Type != typeof(string)
				? String.Format(CultureInfo.InvariantCulture, "{0} IN ({1})",   columnProperty, values.Cast<Object>().JoinFormat(", "))
				: String.Format(CultureInfo.InvariantCulture, "{0} IN (\"{1}\")", columnProperty, values.Cast<Object>().JoinFormat("\", \""));
			// Only this constructor sets IndexedValues; the single-value form leaves it null.
			IndexedValues = values;
		}

		protected override bool IsMatch(IRecord record)
		{
			return IndexedValuePredicate(record.IndexedValues);
		}
	}
}
