using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Stores
{
    /// <summary>
    /// A SubType of <see cref="IExtensibleHost"/> <see cref="IItemStore{TItem}"/>.
    /// The <see cref="IItemStore{TItem}"/> uses <see cref="IExtension"/> of <see cref="IItemProvider{TItem}"/> to acquire a single <typeparamref name="TItem"/>
    /// and <see cref="IItemsProvider{TItem}"/> to acquire a single <typeparamref name="TItem"/> or a collection of <typeparamref name="TItem"/> items.
    /// </summary>
    /// <typeparam name="TItem">Type of item(s) provided.</typeparam>
    public interface IItemStore<TItem> : IExtensibleHost<IItemStore<TItem>>
    {
        /// <summary>
        /// Gets an enumeration of all <see cref="IExtension"/> registered with this <see cref="IItemStore{TItem}"/>.
        /// </summary>
        IEnumerable<IExtension<IItemStore<TItem>>> Providers { get; }

        /// <summary>
        /// Try form of GetItems: reports failure through the return value instead of throwing,
        /// leaving result unusable on false.
        /// </summary>
        bool TryGetItems(out IEnumerable<TItem> result);

        /// <summary>
        /// Gets an enumeration of items by invoking all providers.
        /// </summary>
        /// <returns>IEnumerable of <typeparamref name="TItem"/> items.</returns>
        IEnumerable<TItem> GetItems();
    }

    /// <summary>
    /// A SubType of <see cref="IExtensibleHost"/> <see cref="IItemStore{TItem}"/>.
    /// The <see cref="IItemStore{TItem}"/> uses <see cref="IExtension"/> of <see cref="IItemProvider{TInput,TItem}"/> to acquire a single <typeparamref name="TItem"/>
    /// and <see cref="IItemsProvider{TInput,TItem}"/> to acquire a single <typeparamref name="TItem"/> or a collection of <typeparamref name="TItem"/> items.
    /// </summary>
    /// <typeparam name="TItem">Type of item(s) provided.</typeparam>
    public interface IItemStore<TInput, TItem> : IExtensibleHost<IItemStore<TInput, TItem>>
    {
        /// <summary>
        /// Gets an enumeration of all <see cref="IExtension"/> registered with this <see cref="IItemStore{TItem}"/>.
        /// </summary>
        IEnumerable<IExtension<IItemStore<TInput, TItem>>> Providers { get; }

        /// <summary>
        /// Same contract as the single-parameter store, but every provider receives the input value
        /// so results can vary per call.
        /// </summary>
        bool TryGetItems(TInput value, out IEnumerable<TItem> result);

        /// <summary>
        /// Gets the items for this input by invoking the registered providers; the same store can
        /// give different results for different inputs.
        /// </summary>
        IEnumerable<TItem> GetItems(TInput value);
    }
}
