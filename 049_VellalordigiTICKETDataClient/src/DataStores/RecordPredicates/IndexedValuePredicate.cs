namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    using System.Collections.Generic;

    /// <summary>
    /// Tests a record's indexed values, keyed by name, against a condition.
    /// </summary>
    internal delegate bool IndexedValuePredicate(IReadOnlyDictionary<string, object> value);
}
