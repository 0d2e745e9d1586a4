/*
 * A record predicate with its object type, known types and an all-records flag; the cached results
 * helper keys its entries on Description.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates {
    internal interface IRecordPredicateWithDescription {
        string Description { get; }
        Type[] KnownTypes { get; }
        Type ObjectType { get; }
        RecordPredicate Predicate { get; }

        bool IsAll { get; }
    }
}
