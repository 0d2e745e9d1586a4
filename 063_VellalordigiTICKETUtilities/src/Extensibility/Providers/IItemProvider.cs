using System;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>
    /// Provides an item of <typeparamref name="TItem"/> for extensions of <see cref="IItemStore{TItem}"/>.
    /// </summary>
    /// <typeparam name="TItem">Type of item provided.</typeparam>
    public interface IItemProvider<TItem> : IExtension<IItemStore<TItem>>
    {
        /// <summary>
        /// Returns false instead of throwing when no item can be supplied; result is then
        /// undefined.
        /// </summary>
        bool TryGetItem(out TItem reult);

        /// <summary>
        /// Supplies the single item directly, without the failure signal that TryGetItem gives.
        /// </summary>
        TItem GetItem();
    }

    /// <summary>
    /// Variant whose item depends on an input value passed by the store.
    /// </summary>
    public interface IItemProvider<TInput, TItem> : IExtension<IItemStore<TInput, TItem>>
    {
        bool TryGetItem(TInput value, out TItem reult);

        TItem GetItem(TInput value);
    }
}
