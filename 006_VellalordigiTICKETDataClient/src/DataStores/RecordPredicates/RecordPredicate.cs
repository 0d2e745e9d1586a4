/*
 * A test applied to a whole record, returning true when it matches.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal delegate bool RecordPredicate(IRecord record);
}
