/*
 * Produces an object value from the given record.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal delegate object ValueFromRecord(IRecord record);
}
