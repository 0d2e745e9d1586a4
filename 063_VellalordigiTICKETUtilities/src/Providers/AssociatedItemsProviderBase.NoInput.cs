using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  /// <summary>
  /// Provides items for an associated parent object
  /// </summary>
  /// <typeparam name="TOut">The type of items being provided</typeparam>
  public abstract class AssociatedItemsProviderBase<TOut> : IAssociatedItemsProvider<TOut>
  {
    /// <summary>
    /// Attempts to get child items belonging to the provided <paramref name="value"/>
    /// </summary>
    /// <param name="value">The parent item</param>
    /// <param name="result">When the method returns, contains the return value</param>
    /// <remarks>The value of <paramref name="result"/> will be ignored if the method returns <b>false</b></remarks>
    /// <returns><b>true</b> if items were created; <b>false</b> otherwise</returns>
    protected abstract bool TryGetItems(object value, out IEnumerable<TOut> result);

    /// <summary>
    /// The explicit implementation forwards to the protected method, so outside callers reach it
    /// only through the interface.
    /// </summary>
    bool IAssociatedItemsProvider<TOut>.TryGetItems(object value, out IEnumerable<TOut> result)
    {
      return this.TryGetItems(value, out result);
    }
  }
}
