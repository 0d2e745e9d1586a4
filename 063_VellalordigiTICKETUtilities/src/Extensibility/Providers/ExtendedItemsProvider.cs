using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
  /// <summary>
  /// Provides items for an <see cref="IExtensibleStore&lt;TItem&gt;"/>
  /// </summary>
  /// <typeparam name="TItem">The type of items being provided</typeparam>
  public abstract class ExtendedItemsProvider<TItem> : ItemsProviderBase<TItem>, IExtendedItemsProvider<TItem>
  {
    /// <summary>
    /// The sync root object for the class
    /// </summary>
    protected readonly Object SyncRoot = new Object();

    /// <summary>
    /// volatile, so the double-checked creation in Cache publishes a fully built cache to other
    /// threads.
    /// </summary>
    private volatile ReusableValueCache<IEnumerable<TItem>> _Cache;
    private readonly bool _IsReusable;
    private IExtensibleStore<TItem> _Owner;

    /// <summary>
    /// Creates a new instance of an <see cref="ExtendedItemsProvider&lt;TItem&gt;"/>
    /// </summary>
    protected ExtendedItemsProvider() : base()
    {
      // Read once from the runtime type, so it reflects the most derived class and never changes
      // for this instance.
      _IsReusable = ReusableAttribute.GetIsReusable(this.GetType());
    }

    /// <summary>
    /// A second Attach throws even for the same owner, unlike the provider that takes an input.
    /// </summary>
    void IExtension<IExtensibleStore<TItem>>.Attach(IExtensibleStore<TItem> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }
      if (this.Owner != null)
      {
        throw new InvalidOperationException("Extension already attached");
      }
      this.Owner = owner;
    }

    void IExtension<IExtensibleStore<TItem>>.Detach(IExtensibleStore<TItem> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }
      // Only the current owner can detach. While unattached this throws, because null differs from
      // any owner.
      if (this.Owner != owner)
      {
        throw new InvalidOperationException("Extension not attached to owner");
      }
      this.Owner = null;
    }

    private ReusableValueCache<IEnumerable<TItem>> Cache
    {
      get
      {
        if (_Cache == null)
        {
          // SyncRoot is protected, so derived code that locks it contends with this creation.
          lock (this.SyncRoot)
          {
            if (_Cache == null)
            {
              _Cache = new ReusableValueCache<IEnumerable<TItem>>(TryCreateReusableItems);
            }
          }
        }
        return _Cache;
      }
    }

    /// <summary>
    /// Gets the <see cref="IExtensibleStore&lt;TItem&gt;"/> owner
    /// </summary>
    protected IExtensibleStore<TItem> Owner
    {
      get { return _Owner; }
      private set
      {
        if (_Owner != value)
        {
          IExtensibleStore<TItem> oldValue = _Owner;
          _Owner = value;
          // Raised after the field is set, so Owner already returns newValue inside the handler.
          // An exception there leaves the new owner in place.
          this.OnOwnerChanged(oldValue, value);
        }
      }
    }

    /// <summary>
    /// Attempts to create items returned by the current <see cref="ExtendedItemsProvider&lt;TItem&gt;"/>
    /// </summary>
    /// <param name="result">When the method returns, contains the return value</param>
    /// <remarks>The value of <paramref name="result"/> will be ignored if the method returns <b>false</b></remarks>
    /// <returns><b>true</b> if items were created; <b>false</b> otherwise</returns>
    protected abstract bool TryCreateItems(out IEnumerable<TItem> result);

    /// <summary>
    /// Called when the <see cref="Owner"/> changes
    /// </summary>
    /// <param name="oldValue">Old <see cref="Owner"/> value</param>
    /// <param name="newValue">New <see cref="Owner"/> value</param>
    protected virtual void OnOwnerChanged(IExtensibleStore<TItem> oldValue, IExtensibleStore<TItem> newValue)
    {
    }

    /// <summary>
    /// Attempts to get the items exposed by the current <see cref="ExtendedItemsProvider&lt;TItem&gt;"/>
    /// </summary>
    /// <param name="result">When the method returns, contains the return value</param>
    /// <remarks>The value of <paramref name="result"/> will be ignored if the method returns <b>false</b></remarks>
    /// <returns><b>true</b> if items were created; <b>false</b> otherwise</returns>
    public override bool TryGetItems(out IEnumerable<TItem> result)
    {
      // Reusable providers hand out the cached wrapper, while others build a fresh sequence on
      // every call.
      return _IsReusable ? this.Cache.TryGetValue(out result) : this.TryCreateItems(out result);
    }

    private bool TryCreateReusableItems(out IEnumerable<TItem> result)
    {
      IEnumerable<TItem> nonResusable;
      if (this.TryCreateItems(out nonResusable))
      {
        result = new ReusableItemsEnumerable(nonResusable);
        return true;
      }
      result = null;
      return false;
    }

    /// <summary>
    /// Buffers the source lazily, so it is enumerated at most once while any number of enumerators
    /// share the results.
    /// </summary>
    private class ReusableItemsEnumerable : IEnumerable<TItem>
    {
      public ReusableItemsEnumerable(IEnumerable<TItem> enumerable)
      {
        // The enumerator is taken eagerly, so a null sequence throws here.
        _Enumerator = enumerable.GetEnumerator();
        _Items = new List<TItem>();
      }

      private IEnumerator<TItem> _Enumerator;
      private IList<TItem> _Items;
      private Object _SyncRoot = new Object();

      IEnumerator IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }

      public IEnumerator<TItem> GetEnumerator()
      {
        // Can we just use the items list?
        if (_Enumerator == null)
        {
          // Once the source is exhausted the buffer is final, and its own enumerator is used.
          return _Items.GetEnumerator();
        }

        // Nope, we'll need to use the enumerator, so return the wrapping class
        return new ReusableItemsEnumerator(TryGetValue);
      }

      private bool TryGetValue(int index, out TItem result)
      {
        lock (_SyncRoot)
        {
          // Pulls only as far as the requested index. The lock keeps concurrent enumerators from
          // advancing the source twice.
          while (_Enumerator != null && index >= _Items.Count)
          {
            if (_Enumerator.MoveNext())
            {
              _Items.Add(_Enumerator.Current);
            }
            else
            {
              // Exhaustion disposes the source enumerator, and null marks that no more items will
              // be added.
              _Enumerator.Dispose();
              _Enumerator = null;
            }
          }
        }
        if (index < _Items.Count)
        {
          result = _Items[index];
          return true;
        }
        result = default(TItem);
        return false;
      }

      private class ReusableItemsEnumerator : IEnumerator<TItem>
      {
        public ReusableItemsEnumerator(TryGetValueDelegate<Int32, TItem> tryGetValueDelegate)
        {
          _TryGetValueDelegate = tryGetValueDelegate;
        }

        private TryGetValueDelegate<Int32, TItem> _TryGetValueDelegate;
        private int _Index = -1;

        /// <summary>
        /// Only this enumerator is cut off; the shared buffer and source are left as they are.
        /// Later MoveNext or Reset throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
          _TryGetValueDelegate = null;
        }

        Object IEnumerator.Current
        {
          get { return this.Current; }
        }

        public bool MoveNext()
        {
          if (_TryGetValueDelegate == null)
          {
            throw new ObjectDisposedException(this.GetType().Name);
          }
          TItem current;
          // The index advances only on success, so calls past the end keep asking for the same
          // index and keep returning false.
          if (_TryGetValueDelegate(_Index + 1, out current))
          {
            _Index++;
            this.Current = current;
            return true;
          }
          this.Current = default(TItem);
          return false;
        }

        public void Reset()
        {
          if (_TryGetValueDelegate == null)
          {
            throw new ObjectDisposedException(this.GetType().Name);
          }
          // Rewinds over the shared buffer, so items already read are not fetched from the source
          // again.
          _Index = -1;
          this.Current = default(TItem);
        }

        public TItem Current { get; private set; }
      }
    }
  }
}
