/*
 * Builds a record predicate that matches on a property value read from each record's deserialized
 * object. The value must equal either one given value or any value in a given collection, and a
 * readable description of the condition is built alongside. Comparison uses an equality comparer
 * obtained for the column property. Testing a record loads its stored object, so each test may
 * read and decrypt a file.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
    using Utilities;
    using Utilities.Annotations;

    internal class NonIndexedRecordPredicateWithDescription
        : RecordPredicateWithDescriptionBase
    {
        private string _Description;

        public DatabaseObjectPredicate DatabaseObjectPredicate
        {
            get;
            private set;
        }

        public override string Description
        {
            get { return _Description; }
        }

        /// <summary>
        /// Rejects a null value and any value the column property treats as null or empty, so this
        /// form cannot match missing values. The value and the property are captured by the local
        /// function. The description quotes strings only: a string column Name with value abc gives
        /// Name = "abc", and a numeric column Count with 5 gives Count = 5, with the column shown
        /// through its ToString.
        /// </summary>
        public NonIndexedRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, object value, Type[] knownTypes)
            : base(objectType, knownTypes)
        {
            if (columnProperty == null)
            {
                throw new ArgumentNullException("columnProperty");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (columnProperty.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Value is null or empty", "value");
            }

            IEqualityComparer comparer = GetComparer(columnProperty);

            bool Predicate(IDatabaseObject databaseObject)
            {
                return comparer.Equals(value, columnProperty.GetValue(databaseObject));
            }

            this.DatabaseObjectPredicate = Predicate;

            _Description = columnProperty.Type != typeof(string)
                               ? string.Format(CultureInfo.InvariantCulture, "{0} = {1}", columnProperty, value)
                               : string.Format(CultureInfo.InvariantCulture, "{0} = \"{1}\"", columnProperty, value);
        }

        /// <summary>
        /// Accepts an empty collection, in which case Any finds nothing and no record matches. The
        /// collection is captured rather than copied and is enumerated again for every record
        /// tested. With values 1 and 2 on a column Id the description reads Id IN (1, 2); with
        /// string values a and b on a column Name it reads Name IN ("a", "b").
        /// </summary>
        public NonIndexedRecordPredicateWithDescription([NotNull] Type objectType, [NotNull] IColumnProperty columnProperty, ICollection values, Type[] knownTypes)
            : base(objectType, knownTypes)
        {
            if (columnProperty == null)
            {
                throw new ArgumentNullException("columnProperty");
            }
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            IEqualityComparer comparer = GetComparer(columnProperty);

            bool Predicate(IDatabaseObject databaseObject)
            {
                object checkValue = columnProperty.GetValue(databaseObject);
                return values
                        .Cast<object>()
                        .Any(x => comparer.Equals(x, checkValue));
            }

            this.DatabaseObjectPredicate = Predicate;

            _Description = columnProperty.Type != typeof(string)
                               ? string.Format(CultureInfo.InvariantCulture, "{0} IN ({1})", columnProperty, values.Cast<object>().JoinFormat(", "))
                               : string.Format(CultureInfo.InvariantCulture, "{0} IN (\"{1}\")", columnProperty, values.Cast<object>().JoinFormat("\", \""));
        }

        /// <summary>
        /// Reads record.Value, which for a file-backed Record deserializes and caches the stored
        /// object on first access.
        /// </summary>
        protected override bool IsMatch(IRecord record)
        {
            return this.DatabaseObjectPredicate(record.Value);
        }
    }
}
