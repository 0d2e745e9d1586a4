/*
 * A test applied to a primary key value, returning true on a match.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal delegate bool PrimaryKeyValuePredicate(object primaryKeyValue);
}
