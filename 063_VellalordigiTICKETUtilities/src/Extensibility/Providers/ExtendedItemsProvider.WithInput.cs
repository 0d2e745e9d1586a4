using System;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
  /// <summary>
  /// Provides items for an associated parent object
  /// </summary>
  /// <typeparam name="TInput">The type of parent object</typeparam>
  /// <typeparam name="TItem">The type of items being provided</typeparam>
  public abstract class ExtendedItemsProvider<TInput, TItem> : AssociatedItemsProviderBase<TInput, TItem>, IExtendedItemsProvider<TInput, TItem>
  {
    private IExtensibleStore<TInput, TItem> _Owner;

    /// <summary>
    /// Gets the provider's owner
    /// </summary>
    protected IExtensibleStore<TInput, TItem> Owner
    {
      get { return _Owner; }
      private set { _Owner = value; }
    }

    /// <summary>
    /// Attempts to create items returned by the current <see cref="ExtendedItemsProvider&lt;TInput,TItem&gt;"/>
    /// </summary>
    /// <param name="value">The parent item</param>
    /// <param name="result">When the method returns, contains the return value</param>
    /// <remarks>The value of <paramref name="result"/> will be ignored if the method returns <b>false</b></remarks>
    /// <returns><b>true</b> if items were created; <b>false</b> otherwise</returns>
    protected abstract bool TryCreateItems(TInput value, out IEnumerable<TItem> result);

    /// <summary>
    /// Attaching again to the same owner is a silent no-op, and only a different owner is refused.
    /// != on these interface types compares references.
    /// </summary>
    void IExtension<IExtensibleStore<TInput, TItem>>.Attach(IExtensibleStore<TInput, TItem> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }
      if (this.Owner != null && this.Owner != owner)
      {
        throw new InvalidOperationException("Item already attached");
      }
      this.Owner = owner;
    }

    /// <summary>
    /// Detaching while unattached succeeds for any owner. The error message names the type of the
    /// owner passed in, not the current one.
    /// </summary>
    void IExtension<IExtensibleStore<TInput, TItem>>.Detach(IExtensibleStore<TInput, TItem> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }
      if (this.Owner != null && this.Owner != owner)
      {
        throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Item is not attached to {0}", owner.GetType().FriendlyName()));
      }
      this.Owner = null;
    }

    /// <summary>
    /// Attempts to get items belonging to the provided <paramref name="value"/>
    /// </summary>
    /// <param name="value">The parent item</param>
    /// <param name="result">When the method returns, contains the return value</param>
    /// <remarks>The value of <paramref name="result"/> will be ignored if the method returns <b>false</b></remarks>
    /// <returns><b>true</b> if items were created; <b>false</b> otherwise</returns>
    protected override bool TryGetItems(TInput value, out IEnumerable<TItem> result)
    {
      // No caching here, so TryCreateItems runs on every request.
      return this.TryCreateItems(value, out result);
    }
  }
}
