/*
 * Presents several record predicates as one query predicate and keeps each predicate's text so the
 * query can describe itself. On the first Invoke, QueryPredicateBuilder.CombineDelegates merges
 * the delegates, and the result is cached for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates
{
  internal class QueryPredicateGroup : QueryPredicate
  {
    const bool COMBINE_DELEGATES = true;

    private List<RecordPredicate> _RecordPredicates;
    private RecordPredicate _Predicate;
    private List<string> _PredicateDescriptions;

    private RecordPredicate Predicate
    {
      get
      {
        if (_Predicate == null) _Predicate = QueryPredicateBuilder.CombineDelegates(_RecordPredicates, COMBINE_DELEGATES);
        return _Predicate;
      }
    }

    internal override bool IsEmpty
    {
      // False because the constructor refuses an empty set of predicates.
      get { return false; }
    }

    public QueryPredicateGroup(Type objectType, Type[] knownTypes, IEnumerable<KeyValuePair<RecordPredicate, string>> predicates)
      : base(objectType, knownTypes)
    {
      if (predicates == null) throw new ArgumentNullException("predicates");
      // The sequence is enumerated here and again in the loop below, so a lazily produced sequence
      // runs twice.
      if (!predicates.Any()) throw new ArgumentEmptyException("predicates");

      _RecordPredicates = new List<RecordPredicate>();
      _PredicateDescriptions = new List<string>();
      foreach (var kvp in predicates)
      {
        _RecordPredicates.Add(kvp.Key);
        _PredicateDescriptions.Add(kvp.Value);
      }
    }

    internal override bool Invoke(RecordPredicateContext context)
    {
      return Predicate(context);
    }

    private bool InvokeCollection(RecordPredicateContext context)
    {
      var result = true;
      // collection optimization - short-circuit eval
      foreach (var predicate in _RecordPredicates)
      {
        // Stops at the first false result, so later predicates are never evaluated for that
        // record.
        if (!(result = predicate(context))) break;
      }
      return result;
    }

    protected override string GetQueryDescription()
    {
      // Descriptions "A > 1" and "B = 2" yield "A > 1 && B = 2".
      return string.Join(" && ", _PredicateDescriptions.ToArray());
    }
  }
}
