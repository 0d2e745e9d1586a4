namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    /// <summary>
    /// Tests a record's primary key value against a condition.
    /// </summary>
    internal delegate bool PrimaryKeyValuePredicate(object primaryKeyValue);
}
