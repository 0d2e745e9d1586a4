/*
 * A test applied to a database object, returning true when it matches.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal delegate bool DatabaseObjectPredicate(IDatabaseObject value);
}
