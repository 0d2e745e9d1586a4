namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    /// <summary>
    /// Tests a deserialized stored object against a condition.
    /// </summary>
    internal delegate bool DatabaseObjectPredicate(IDatabaseObject value);
}
