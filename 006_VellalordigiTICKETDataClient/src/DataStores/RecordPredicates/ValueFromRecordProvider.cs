/*
 * Builds ValueFromRecord delegates that read one column's value from a record. Each call picks one
 * of three sources: the record's primary key, its IndexedValues dictionary for properties marked
 * with LocalIndexAttribute, or reflection over the record's deserialized Value. The primary-key
 * test runs first, so a key column is always read from PrimaryKeyValue, even if it also carries
 * LocalIndexAttribute.
 */
using System;
using System.Reflection;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
	internal static class ValueFromRecordProvider
	{
		/// <summary>
		/// A single shared instance, returned for every primary-key column.
		/// </summary>
		private static ValueFromRecord _PrimaryKeyValueFromRecord = new ValueFromRecord(x => x.PrimaryKeyValue);

        public static ValueFromRecord PrimaryKeyValueFromRecord
        {
            get { return _PrimaryKeyValueFromRecord; }
        }

        private static ValueFromRecord GetIndexedValueFromRecord(String columnName)
        {
            // The column name is captured and looked up in the record's IndexedValues each time
            // the delegate runs.
            return new ValueFromRecord(x => x.IndexedValues[columnName]);
        }
        private static ValueFromRecord GetNonIndexedValueFromRecord(IColumnProperty columnProperty)
        {
            return new ValueFromRecord(x => columnProperty.GetValue(x.Value));
        }
        private static ValueFromRecord GetNonIndexedValueFromRecord(PropertyInfo property)
        {
            return new ValueFromRecord(x => property.GetValue(x.Value, null));
        }
        public static ValueFromRecord GetValueFromRecord([NotNull] IColumnProperty columnProperty)
        {
            if (columnProperty == null) { throw new ArgumentNullException("columnProperty"); }

            ValueFromRecord result;
            // Compares against the local primary-key column of the type that declares this column.
            if (columnProperty.Equals(DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(columnProperty.DeclaringType)))
            {
                result = _PrimaryKeyValueFromRecord;
            }
            else
            {
                // The attribute lookup includes inherited attributes and is keyed by PropertyInfo.
                result = PropertyCustomAttributeCache.Default.GetPropertiesWithAttributes<LocalIndexAttribute>(columnProperty.DeclaringType, true).ContainsKey(columnProperty.Property) ?
                    GetIndexedValueFromRecord(columnProperty.Name) :
                    GetNonIndexedValueFromRecord(columnProperty);
            }
            return result;
        }
        public static ValueFromRecord GetValueFromRecord([NotNull] Type ownerType, [NotNull] String columnName)
        {
            if (ownerType == null) { throw new ArgumentNullException("ownerType"); }
            if (columnName == null) { throw new ArgumentNullException("columnName"); }
            if (columnName == String.Empty) { throw new ArgumentEmptyException("columnName"); }

            // Matches public instance properties only, ignoring case, so "ticketid" finds
            // "TicketId".
            var property = ownerType.GetProperty(columnName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

            if (property == null) { throw new ArgumentException(String.Format("Type '{0}' does not contain property '{1}'", ownerType.FriendlyName(), columnName), "columnName"); }

            ValueFromRecord result;
            var primaryKeyName = DatabaseObjectExtends.GetLocalPrimaryKeyColumnProperty(ownerType).Name;
            // Compared case-insensitively, consistent with the property lookup above.
            if (String.Equals(primaryKeyName, columnName, StringComparison.OrdinalIgnoreCase))
            {
                result = _PrimaryKeyValueFromRecord;
            }
            else
            {
                result = PropertyCustomAttributeCache.Default.GetPropertiesWithAttributes<LocalIndexAttribute>(ownerType, true).ContainsKey(property) ?
                    GetIndexedValueFromRecord(property.Name) :
                    GetNonIndexedValueFromRecord(property);
            }
            return result;
        }
	}
}
