/*
 * Tries to get items with no input, as a non-generic IEnumerable or, in the generic form,
 * IEnumerable<TItem>.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IItemsProvider
  {
    bool TryGetItems(out IEnumerable result);
  }

  public interface IItemsProvider<TItem> : IItemsProvider
  {
    bool TryGetItems(out IEnumerable<TItem> result);
  }
}
