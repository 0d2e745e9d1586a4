using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>
    /// Provides a collection of <typeparamref name="TItem"/> items for extensions of <see cref="IItemStore{TItem}"/>.
    /// </summary>
    /// <typeparam name="TItem">Type of items provided.</typeparam>
    public interface IItemsProvider<TItem> : IExtension<IItemStore<TItem>>
    {
        /// <summary>
        /// Returns false when the provider cannot supply a collection; callers should not read
        /// result then.
        /// </summary>
        bool TryGetItems(out IEnumerable<TItem> result);

        /// <summary>
        /// Returns the whole collection this provider contributes to the store.
        /// </summary>
        IEnumerable<TItem> GetItems();
    }

    /// <summary>
    /// Variant keyed by an input value, hosted by the two-parameter store.
    /// </summary>
    public interface IItemsProvider<TInput, TItem> : IExtension<IItemStore<TInput, TItem>>
    {
        /// <summary>
        /// Returns false when no collection can be produced for this input.
        /// </summary>
        bool TryGetItems(TInput value, out IEnumerable<TItem> result);

        IEnumerable<TItem> GetItems(TInput value);
    }
}
