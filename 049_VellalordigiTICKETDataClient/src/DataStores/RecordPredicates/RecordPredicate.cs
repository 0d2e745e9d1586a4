namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    /// <summary>
    /// Decides whether a stored record matches a query condition.
    /// </summary>
    internal delegate bool RecordPredicate(IRecord record);
}
