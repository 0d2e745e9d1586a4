/*
 * A test over a record's indexed values, keyed by string, returning a match flag.
 */
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal delegate bool IndexedValuePredicate(IReadOnlyDictionary<string, object> value);
}
