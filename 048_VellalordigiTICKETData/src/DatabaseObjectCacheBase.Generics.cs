/*
 * Extends the keyed object cache with a second key that need not be unique. A selector maps each
 * cached item to an alternate key, and items that share a key are grouped into read-only lists.
 * The grouping dictionary is built on first use by AltKeys, AltGetValue, AltTryGetValue or
 * ContainsAltKey. It is dropped whenever the collection reports a change, so the next lookup
 * rebuilds it from the current contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Data
{
  public abstract class DatabaseObjectCacheBase<TKey, TAltKey, TLookup> : DatabaseObjectCacheBase<TKey, TLookup>, IDatabaseObjectCache<TKey, TAltKey, TLookup>
    where TLookup : IDatabaseObject
  {
    private IReadOnlyDictionary<TAltKey, IReadOnlyList<TLookup>> _AltItemsDictionary;
    private readonly Func<TLookup, TAltKey> _AltKeySelector;

    protected IReadOnlyDictionary<TAltKey, IReadOnlyList<TLookup>> AltItemsDictionary
    {
      get
      {
        EnsureAltItemsDictionary();
        return _AltItemsDictionary;
      }
    }

    protected IEqualityComparer<TAltKey> AltKeyComparer { get; private set; }

    protected DatabaseObjectCacheBase([CanBeNull] IComparer<TLookup> comparer, [CanBeNull] IEqualityComparer<TKey> keyComparer, [NotNull] Func<TLookup, TAltKey> altKeySelector, [CanBeNull] IEqualityComparer<TAltKey> altKeyComparer)
      : base(comparer, keyComparer)
    {
      if (altKeySelector == null) throw new ArgumentNullException("altKeySelector");

      _AltKeySelector = altKeySelector;
      AltKeyComparer = altKeyComparer;
    }

    public IEnumerable<TAltKey> AltKeys
    {
      get { return AltItemsDictionary.Keys; }
    }

    public IReadOnlyList<TLookup> AltGetValue(TAltKey altKey)
    {
      IReadOnlyList<TLookup> value;
      if (!AltItemsDictionary.TryGetValue(altKey, out value))
      {
        throw new InvalidOperationException(string.Format("Unable to lookup values for key '{0}' in '{1}'", altKey, typeof(TLookup)));
      }

      return value;
    }

    public bool AltTryGetValue(TAltKey altKey, out IReadOnlyList<TLookup> value)
    {
      return AltItemsDictionary.TryGetValue(altKey, out value);
    }

    public bool ContainsAltKey(TAltKey altKey)
    {
      return AltItemsDictionary.ContainsKey(altKey);
    }

    private void EnsureAltItemsDictionary()
    {
      if (_AltItemsDictionary == null)
      {
        // Groups the cache's own items. If A and C have alternate key 1 and B has key 2, the
        // result is {1: [A, C], 2: [B]}, and each list is sorted by Comparer when one is set.
        // Without an alternate comparer, the default equality of TAltKey applies.
        _AltItemsDictionary = AltKeyComparer != null
          ? this.GroupBy(_AltKeySelector, AltKeyComparer).ToDictionary(x => x.Key, x => GetOrdered(x, Comparer), AltKeyComparer).AsReadOnly()
          : this.GroupBy(_AltKeySelector).ToDictionary(x => x.Key, x => GetOrdered(x, Comparer)).AsReadOnly();
      }
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // The dictionary is cleared before the base call, so anything that call sets off and that
      // reads alternate keys rebuilds the grouping from the changed contents instead of seeing the
      // old one.
      _AltItemsDictionary = null;

      base.OnCollectionChanged(e);
    }

    protected static IReadOnlyList<TLookup> GetOrdered([NotNull] IEnumerable<TLookup> items, IComparer<TLookup> comparer)
    {
      if (items == null) throw new ArgumentNullException("items");

      // Without a comparer, items keep the order in which GroupBy yielded them, which is their
      // order in the cache.
      return comparer != null
               ? items.OrderBy(comparer).AsReadOnlyList()
               : items.AsReadOnlyList();
    }
  }
}
