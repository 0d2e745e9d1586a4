/*
 * Extracts a single value from a record.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    internal delegate object ValueFromRecord(IRecord record);
}
