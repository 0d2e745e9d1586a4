/*
 * Describes a lookup of records by primary key, for either one value or a collection of values. It
 * pairs a predicate over each record's primary key value with a text description shaped like a SQL
 * condition. Both constructors build a closure around the comparer that the base class picks for
 * the column, and IsMatch applies that closure to record.PrimaryKeyValue. PrimaryKeyValues keeps
 * the requested keys.
 */
using System;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    internal class PrimaryKeyRecordPredicateWithDescription : RecordPredicateWithDescriptionBase
    {
        #region Instance Fields

        private string _Description;

        #endregion

        #region Public Properties

        public System.Collections.ICollection PrimaryKeyValues { get; private set; }

        public PrimaryKeyValuePredicate PrimaryKeyValuePredicate { get; private set; }

        public override string Description
        {
            get { return this._Description; }
        }

        #endregion

        #region Constructors

        public PrimaryKeyRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, object value, Type[] knownTypes)
            : base(objectType, knownTypes)
        {
            if (columnProperty == null)
                throw new ArgumentNullException("columnProperty");
            if (value == null)
                throw new ArgumentNullException("value");
            // The single-key form rejects null and values the column treats as empty.
            if (columnProperty.IsNullOrEmpty(value))
                throw new ArgumentException("Value is null or empty", "value");

            var comparer = GetComparer(columnProperty);

            this.PrimaryKeyValuePredicate = new PrimaryKeyValuePredicate(pkValue => comparer.Equals(value, pkValue));

            // String keys are quoted. With a column shown as Id, key 7 gives Id = 7, and key AB on
            // a string column gives Id = "AB". InvariantCulture keeps number formats the same
            // across locales.
            this._Description = columnProperty.Type != typeof(string) ?
                string.Format(CultureInfo.InvariantCulture, "{0} = {1}", columnProperty, value) :
                string.Format(CultureInfo.InvariantCulture, "{0} = \"{1}\"", columnProperty, value);

            this.PrimaryKeyValues = new[] { value };
        }
        public PrimaryKeyRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, System.Collections.ICollection values, Type[] knownTypes)
            : base(objectType, knownTypes)
        {
            if (columnProperty == null)
                throw new ArgumentNullException("columnProperty");
            if (values == null)
                throw new ArgumentNullException("values");

            var comparer = GetComparer(columnProperty);

            // The collection is captured rather than copied, so later changes to it also change
            // what matches and what PrimaryKeyValues holds. Its elements are not checked for null
            // or empty.
            this.PrimaryKeyValuePredicate = new PrimaryKeyValuePredicate(pkValue => values.GetAny(x => comparer.Equals(x, pkValue)));

            // For example, keys 1 and 2 give Id IN (1, 2), and strings a and b give Id IN ("a",
            // "b"), because the quote-comma-quote separator sits inside the outer quotes.
            this._Description = columnProperty.Type != typeof(string) ?
                string.Format(CultureInfo.InvariantCulture, "{0} IN ({1})", columnProperty, values.Cast<object>().JoinFormat(", ")) :
                string.Format(CultureInfo.InvariantCulture, "{0} IN (\"{1}\")", columnProperty, values.Cast<object>().JoinFormat("\", \""));

            this.PrimaryKeyValues = values;
        }

        #endregion

        #region Base Method Overrides

        protected override bool IsMatch(IRecord record)
        {
            return this.PrimaryKeyValuePredicate(record.PrimaryKeyValue);
        }

        #endregion
    }
}
