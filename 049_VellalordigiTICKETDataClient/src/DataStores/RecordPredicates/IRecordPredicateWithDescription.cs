/*
 * Bundles a record predicate with the object type, the known types and a readable description of
 * the condition it tests.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates
{
    using System;
    using Utilities.Annotations;

    internal interface IRecordPredicateWithDescription
    {
        string Description { get; }
        Type[] KnownTypes { get; }
        Type ObjectType { get; }
        RecordPredicate Predicate { get; }
    }
}
