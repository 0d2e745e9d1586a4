/*
 * Tries to get one item with no input, untyped or typed to TItem.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  public interface IItemProvider
  {
    bool TryGetItem(out Object result);
  }

  public interface IItemProvider<TItem> : IItemProvider
  {
    bool TryGetItem(out TItem result);
  }
}
