/*
 * Extends an object cache with a secondary index that groups cached objects into arrays by an
 * alternate key taken from each object. GetItemsByKey builds the index from the base cache's own
 * enumeration, and the index is read through an OnDemand wrapper. Clear swaps in a fresh wrapper
 * so the grouping is redone from the current contents. The indexer throws for an unknown key,
 * while TryGetValue and ContainsKey report a miss instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data
{
  internal class DatabaseObjectCache<TValue, TAltKey> : DatabaseObjectCache<TValue>, IDatabaseObjectCache<TValue, TAltKey> where TValue : IDatabaseObject
  {
    private OnDemand<IDictionary<TAltKey, TValue[]>> _ItemsByKey;

    private Func<TValue, TAltKey> _KeyAccessor;
    private IComparer<TValue> _Comparer;
    /// <summary>
    /// When null, both dictionaries fall back to the default equality comparer for TAltKey.
    /// </summary>
    private readonly IEqualityComparer<TAltKey> _AltKeyEqualityComparer;

    protected IDictionary<TAltKey, TValue[]> ItemsByKey
    {
      get { return _ItemsByKey.Value; }
    }

    #region Constructor(s)

    protected DatabaseObjectCache(Func<TValue, TAltKey> keyAccessor, IComparer<TValue> comparer, IEqualityComparer<TAltKey> altKeyEqualityComparer)
    {
      _KeyAccessor = keyAccessor;
      _Comparer = comparer;
      _AltKeyEqualityComparer = altKeyEqualityComparer;
      _ItemsByKey = new OnDemand<IDictionary<TAltKey, TValue[]>>(GetItemsByKey);
    }

    protected DatabaseObjectCache(Func<TValue, TAltKey> keyAccessor, IComparer<TValue> comparer) : this(keyAccessor, comparer, null)
    {
    }

    protected DatabaseObjectCache(Func<TValue, TAltKey> keyAccessor) : this(keyAccessor, null, null)
    {
      _KeyAccessor = keyAccessor;
    }

    #endregion

    public TValue[] this[TAltKey altKey]
    {
      get
      {
        TValue[] retVal;
        // Unlike TryGetValue, a missing key is an error here, and the message names both the key
        // and the value type.
        if (!ItemsByKey.TryGetValue(altKey, out retVal)) throw new InvalidOperationException(string.Format("Unable to lookup values for key \"{0}\" in \"{1}\"", altKey, typeof(TValue)));
        return retVal;
      }
    }

    public ICollection<TAltKey> AltKeys
    {
      get { return ItemsByKey.Keys; }
    }

    #region Public Methods

    public bool TryGetValue(TAltKey key, out TValue[] value)
    {
      return ItemsByKey.TryGetValue(key, out value);
    }

    #endregion

    public bool ContainsKey(TAltKey key)
    {
      return ItemsByKey.ContainsKey(key);
    }

    public override void Clear()
    {
      // Replacing the wrapper before the base is cleared keeps the old grouping from being served
      // once the items change.
      if (IsLoaded) _ItemsByKey = new OnDemand<IDictionary<TAltKey, TValue[]>>(GetItemsByKey);
      base.Clear();
    }

    private IDictionary<TAltKey, TValue[]> GetItemsByKey()
    {
      var d = new Dictionary<TAltKey, IList<TValue>>(_AltKeyEqualityComparer);
      IList<TValue> l;

      // Groups in enumeration order: items a, b and c with keys 1, 2 and 1 give 1 -> [a, c] and 2
      // -> [b]. A null key makes the dictionary throw.
      foreach (var newItem in this)
      {
        var key = _KeyAccessor(newItem);
        if (!d.TryGetValue(key, out l))
        {
          l = new List<TValue>();
          d.Add(key, l);
        }
        l.Add(newItem);
      }

      // we'll check the comparer here as to avoid multiple evals on every execute
      IDictionary<TAltKey, TValue[]> retVal;
      // OrderBy is a stable sort, so items that the comparer ranks equal keep their enumeration
      // order within a group.
      if (_Comparer != null)
      {
        retVal = d.ToDictionary(x => x.Key, y => y.Value.OrderBy(x => x, _Comparer).ToArray(), _AltKeyEqualityComparer);
      }
      else retVal = d.ToDictionary(x => x.Key, y => y.Value.ToArray(), _AltKeyEqualityComparer);

      return retVal;
    }

    /// <summary>
    /// These factories are the way to reach the protected constructors, and they return the
    /// interface type.
    /// </summary>
    public static IDatabaseObjectCache<TValue, TAltKey> Create(Func<TValue, TAltKey> keyAccessor, IComparer<TValue> comparer, IEqualityComparer<TAltKey> altKeyEqualityComparer)
    {
      return new DatabaseObjectCache<TValue, TAltKey>(keyAccessor, comparer, altKeyEqualityComparer);
    }

    public static IDatabaseObjectCache<TValue, TAltKey> Create(Func<TValue, TAltKey> keyAccessor, IComparer<TValue> comparer)
    {
      return new DatabaseObjectCache<TValue, TAltKey>(keyAccessor, comparer);
    }

    public static IDatabaseObjectCache<TValue, TAltKey> Create(Func<TValue, TAltKey> keyAccessor)
    {
      return new DatabaseObjectCache<TValue, TAltKey>(keyAccessor);
    }
  }
}
