using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
  /// <summary>
  /// Provides a base abstract class for layout providers.
  /// </summary>
  /// <typeparam name="T">The type of objects to provide the layout for.</typeparam>
  public abstract class LayoutProviderBase<T> : ILayoutProvider<T>
  {
    /// <summary>
    /// The size cache.
    /// </summary>
    private List<WeakPreferredSize> _CachedPreferredSizes = new List<WeakPreferredSize>();

    /// <summary>
    /// The item padding.
    /// </summary>
    private Padding _ItemPadding = new Padding(3);

    #region ILayoutProvider<T> Members

    /// <summary>
    /// Tries to get the item layout using the specified parameters.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="targetBounds">The target bounds.</param>
    /// <param name="result">Contains bounds for the specified items when the method completes.</param>
    /// <returns>
    /// A value indicating whether the method completed successfully and <paramref name="result"/> contains actual data
    /// that can be used.
    /// </returns>
    bool ILayoutProvider<T>.TryGetLayout(IList<T> items, Rectangle targetBounds, out IReadOnlyList<Rectangle> result)
    {
      // Forwards to the protected virtual overload so subclasses can change the precondition
      // checks in one place.
      return this.TryGetLayout(items, targetBounds, out result);
    }

    #endregion ILayoutProvider<T> Members

    /// <summary>
    /// Gets the item layout using the specified parameters.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="targetBounds">The target bounds.</param>
    /// <returns><paramref name="items"/> layout.</returns>
    protected abstract IReadOnlyList<Rectangle> GetLayout(IList<T> items, Rectangle targetBounds);

    /// <summary>
    /// Gets the preferred size of the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns><paramref name="item"/>'s desired size.</returns>
    protected abstract Size GetPreferredSize(T item);

    /// <summary>
    /// Gets the preferred size of the specified items from cache.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <returns>The preferred size of the specified items.</returns>
    protected IList<Size> GetPreferredSizes([NotNull] IList<T> items)
    {
      // A null list throws. An empty list returns no sizes and leaves the cache empty.
      if (items == null) throw new ArgumentNullException("items");

      var itms = new List<Size>();
      // Takes a snapshot of entries whose item is still alive and drops the rest, so collected
      // items never match.
      var cache = _CachedPreferredSizes.Where(x => x.WeakOwner.IsAlive).Select(x => new KeyValuePair<T, Size>((T)x.WeakOwner.Target, x.Size)).ToArray();
      // The cache is rebuilt on every call. Afterwards it holds exactly the items of this call,
      // and sizes for items not passed this time are discarded.
      _CachedPreferredSizes = new List<WeakPreferredSize>();
      foreach (var itm in items)
      {
        Size value;
        KeyValuePair<T, Size> keyValuePair;
        // The match uses Equals, so equal items share one cached size. The search is linear over
        // the snapshot and the first match wins.
        if (cache.TryGetFirst(x => Equals(x.Key, itm), out keyValuePair))
        {
          value = keyValuePair.Value;
        }
        else
        {
          // Computed only for items that were not in the previous call's cache.
          value = GetPreferredSize(itm);
        }
        // Duplicate items in the list each get their own entry.
        _CachedPreferredSizes.Add(new WeakPreferredSize(itm, value));
        itms.Add(value);
      }
      return itms;
    }

    /// <summary>
    /// A class that stores a weak reference to an item and the item's preferred size.
    /// </summary>
    private class WeakPreferredSize
    {
        public Size Size { get; private set; }
        public WeakReference WeakOwner { get; private set; }

        /// <summary>
        /// Held weakly so the cache never keeps an item alive by itself.
        /// </summary>
        public WeakPreferredSize(T owner, Size size)
        {
            WeakOwner = new WeakReference(owner);
            Size = size;
        }
    }
    /// <summary>
    /// Gets or sets the item padding.
    /// </summary>
    /// <value>The item padding.</value>
    public Padding ItemPadding
    {
      get
      {
        return _ItemPadding;
      }
      set
      {
        // OnItemPaddingChanged runs only when the value actually differs.
        if (!_ItemPadding.Equals(value))
        {
          _ItemPadding = value;
          this.OnItemPaddingChanged(value);
        }
      }
    }

    /// <summary>
    /// Called when the <see cref="ItemPadding"/> value changes.
    /// </summary>
    /// <param name="value">The new value.</param>
    protected virtual void OnItemPaddingChanged(Padding value)
    {
      //base impl.
    }

    /// <summary>
    /// Tries to get the item layout using the specified parameters.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="targetBounds">The target bounds.</param>
    /// <param name="result">Contains bounds for the specified items when the method completes.</param>
    /// <returns>
    /// A value indicating whether the method completed successfully and <paramref name="result"/> contains actual data
    /// that can be used.
    /// </returns>
    protected virtual bool TryGetLayout(IList<T> items, Rectangle targetBounds, out IReadOnlyList<Rectangle> result)
    {
      var val = false;
      result = null;
      // A layout is computed only for a non-empty list and bounds with positive width and height.
      // Otherwise the method returns false with a null result.
      if (items != null
        && items.Count > 0
        && targetBounds.Width > 0 && targetBounds.Height > 0)
      {
        result = this.GetLayout(items, targetBounds);
        val = true;
      }
      return val;
    }
  }
}
