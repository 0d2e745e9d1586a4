/*
 * Exposes a read-only dictionary whose keys and values come lazily from two delegates. The key
 * list is fetched the first time anything needs it, and the key delegate is then dropped. Building
 * the internal dictionary creates one ValueWrapper per key, after which the value delegate is
 * dropped too. Each wrapper calls the value delegate for its own key when its value is first read,
 * then caches the result. Count, Keys and ContainsKey need only the key list, while the indexer,
 * TryGetValue, Values and enumeration also build the wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace System.Native.DeviceManagement {
  internal class PropertyDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue> {
    #region Constructors
    /// <summary>
    /// Chains to the two-delegate constructor first, then stores the comparer. The comparer is used
    /// both by ContainsKey and by the internal dictionary.
    /// </summary>
    public PropertyDictionary(Func<IReadOnlyList<TKey>> getKeysDelegate, Func<TKey, TValue> getValueDelegate, IEqualityComparer<TKey> comparer)
      : this(getKeysDelegate, getValueDelegate) {
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      this._Comparer = comparer;
    }

    public PropertyDictionary(Func<IReadOnlyList<TKey>> getKeysDelegate, Func<TKey, TValue> getValueDelegate) {
      if (getKeysDelegate == null)
        throw new ArgumentNullException("getKeysDelegate");
      if (getValueDelegate == null)
        throw new ArgumentNullException("getValueDelegate");

      this._GetKeysDelegate = getKeysDelegate;
      this._GetValueDelegate = getValueDelegate;
    }
    #endregion

    #region IEnumerable.GetEnumerator()
    IEnumerator IEnumerable.GetEnumerator() {
      return this.GetEnumerator();
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
      // Enumerating forces every value to be computed, with one delegate call for each key not yet
      // read.
      foreach (var element in this.InternalDictionary) {
        yield return new KeyValuePair<TKey, TValue>(element.Key, element.Value.Value);
      }
    }
    #endregion
    #region IReadOnlyDictionary<TKey, TValue>
    #region Properties.(Public)
    #region Implicitly Inherited
    public int Count {
      get { return this.InternalKeys.Count; }
    }

    public IEnumerable<TKey> Keys {
      get { return this.InternalKeys; }
    }

    public IEnumerable<TValue> Values {
      // Select is deferred, so the values are computed only as the sequence is enumerated.
      get { return this.InternalDictionary.Values.Select(x => x.Value); }
    }
    #endregion

    #region Explicitly Implemented
    public TValue this[TKey key] {
      // A key that is not in the list makes the underlying Dictionary throw KeyNotFoundException.
      get { return this.InternalDictionary[key].Value; }
    }
    #endregion
    #endregion

    #region Methods.(Public)
    #region Explicitly Implemented
    public bool ContainsKey(TKey key) {
      // Searches the key list linearly, not the internal dictionary, so this call never builds the
      // wrappers.
      return this._Comparer != null ? this.InternalKeys.Contains(key, this._Comparer) : this.InternalKeys.Contains(key);
    }

    public bool TryGetValue(TKey key, out TValue value) {
      var result = false;

      ValueWrapper valueWrapper;
      if (this.InternalDictionary.TryGetValue(key, out valueWrapper)) {
        value = valueWrapper.Value;
        result = true;
      }
      else {
        value = default(TValue);
      }
      return result;
    }
    #endregion
    #endregion
    #endregion

    #region Properties.(Private)   
    private IDictionary<TKey, ValueWrapper> InternalDictionary {
      get {
        this.EnsureInternalDictionary();
        return this._InternalDictionary;
      }
    }

    private IReadOnlyList<TKey> InternalKeys {
      get {
        this.EnsureInternalKeys();
        return this._InternalKeys;
      }
    }
    #endregion

    #region Methods.(Private)
    private void EnsureInternalDictionary() {
      if (this._InternalDictionary == null) {
        var internalDictionary = this._Comparer != null ?
          new Dictionary<TKey, ValueWrapper>(this._Comparer) :
          new Dictionary<TKey, ValueWrapper>();

        // A key repeated in the list keeps only its last wrapper, because the indexer assignment
        // overwrites the earlier one.
        foreach (var key in this.InternalKeys)
          internalDictionary[key] = new ValueWrapper(key, this._GetValueDelegate);

        this._InternalDictionary = internalDictionary;
        // Released after the build because every wrapper already holds its own reference to the
        // delegate.
        this._GetValueDelegate = null;
      }
    }

    private void EnsureInternalKeys() {
      if (this._InternalKeys == null) {
        // If the delegate throws, the field is not cleared, so the next access calls it again.
        this._InternalKeys = this._GetKeysDelegate();
        this._GetKeysDelegate = null;
      }
    }
    #endregion

    #region Fields.(Private)
    private IDictionary<TKey, ValueWrapper> _InternalDictionary;
    private IReadOnlyList<TKey> _InternalKeys;
    private IEqualityComparer<TKey> _Comparer;
    private Func<IReadOnlyList<TKey>> _GetKeysDelegate;
    private Func<TKey, TValue> _GetValueDelegate;
    #endregion

    #region ValueWrapper
    private class ValueWrapper {
      #region Constructors
      public ValueWrapper(TKey key, Func<TKey, TValue> getValueDelegate) {
        if (getValueDelegate == null)
          throw new ArgumentNullException("getValueDelegate");

        this._Key = key;
        this._GetValueDelegate = getValueDelegate;
      }
      #endregion

      #region Properties
      public TValue Value {
        get {
          this.EnsureValue();
          return this._Value;
        }
      }
      #endregion

      #region Methods.(Private)
      private void EnsureValue() {
        if (this._GetValueDelegate != null) {
          // The key and delegate are cleared only after the call returns, so a delegate that
          // throws is retried on the next read. For example, with keys A and B, reading this[B]
          // twice calls the value delegate once for B and never for A.
          this._Value = this._GetValueDelegate(this._Key);
          this._Key = default(TKey);
          this._GetValueDelegate = null;
        }
      }
      #endregion

      #region Fields.(Private)
      private TKey _Key;
      private TValue _Value;
      private Func<TKey, TValue> _GetValueDelegate;
      #endregion
    }
    #endregion
  }
}
