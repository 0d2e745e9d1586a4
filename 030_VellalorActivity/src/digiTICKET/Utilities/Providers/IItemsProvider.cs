/*
 * Supplies a sequence of items; the generic form adds an IEnumerable<TItem> overload beside the
 * untyped IEnumerable one.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    public interface IItemsProvider
    {
        bool TryGetItems(out IEnumerable result);
    }

    public interface IItemsProvider<TItem> : IItemsProvider
    {
        new bool TryGetItems(out IEnumerable<TItem> result);
    }
}
