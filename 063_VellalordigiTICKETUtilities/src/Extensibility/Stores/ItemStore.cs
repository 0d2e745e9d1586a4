/*
 * Gathers items of type TItem from extensions created for the store and exposes them as one
 * sequence. Extensions are built on first access and filtered to valid ones. Each one is asked for
 * a single item or a list, depending on which provider interface it implements. ItemStore<TItem>
 * walks providers lazily through a nested enumerator that chains each provider's items in turn,
 * while ItemStore<TInput, TItem> does the same through an iterator method that passes an input
 * value to every provider. Enumeration throws NotSupportedException when it reaches an extension
 * implementing neither interface, and GetItem throws InvalidOperationException when no provider
 * yields an item.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Stores
{
    public class ItemStore<TItem> : IItemStore<TItem>, IExtensibleHost<IItemStore<TItem>>, IExtensibleHost
    {
        /// <summary>
        /// Created on the first read of Extensions; volatile, so a thread that skips the lock sees
        /// the fully assigned reference.
        /// </summary>
        private volatile ICollection<IExtension<IItemStore<TItem>>> _extensions;
        private object _syncRoot = new object();

        /// <summary>
        /// Where is lazy, so IsValid is checked again on every enumeration rather than fixed when
        /// the extensions are created.
        /// </summary>
        public IEnumerable<IExtension<IItemStore<TItem>>> Providers
        {
            get { return Extensions.Where(x => x.IsValid); }
        }

        IEnumerable<IExtension> IExtensibleHost.Extensions
        {
            get { return Extensions.Cast<IExtension>(); }
        }

        public IEnumerable<IExtension<IItemStore<TItem>>> Extensions
        {
            get
            {
                // Double-checked lock: the outer test skips locking once extensions exist, and the
                // inner test stops a thread that waited on the lock from creating them a second
                // time.
                if (_extensions == null)
                {
                    lock (_syncRoot)
                    {
                        if (_extensions == null)
                        {
                            _extensions = ExtensionManager.CreateExtensions<IItemStore<TItem>>(this);
                        }
                    }
                }

                return _extensions;
            }
        }

        /// <summary>
        /// result is lazy: Any() runs one enumeration that asks providers until the first item
        /// appears, and each later enumeration by the caller queries the providers again from the
        /// start.
        /// </summary>
        public bool TryGetItems(out IEnumerable<TItem> result)
        {
            result = new EnumerableItems(Providers);
            return result.Any();
        }

        /// <summary>
        /// An empty store gives an empty array rather than null.
        /// </summary>
        public IEnumerable<TItem> GetItems()
        {
            IEnumerable<TItem> result;

            if (!TryGetItems(out result))
            {
                result = new TItem[0];
            }

            return result;
        }

        /// <summary>
        /// First throws InvalidOperationException when no provider with that name, compared
        /// ignoring case, yields an item.
        /// </summary>
        public TItem GetItemByName(string name)
        {
            return new EnumerableItems(Providers.Where(x => String.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))).First();
        }

        public bool TryGetItem(out TItem result)
        {
            return new EnumerableItems(Providers).TryGetFirst(out result);
        }

        public TItem GetItem()
        {
            TItem result;

            if (!TryGetItem(out result))
            {
                throw new InvalidOperationException();
            }

            return result;
        }

        #region Nested Classes

        /// <summary>
        /// A lazy view over the providers; each GetEnumerator call starts a fresh walk.
        /// </summary>
        private class EnumerableItems : IEnumerable<TItem>
        {
            private IEnumerable<IExtension<IItemStore<TItem>>> _providers;

            public EnumerableItems(IEnumerable<IExtension<IItemStore<TItem>>> providers)
            {
                _providers = providers;
            }

            public IEnumerator<TItem> GetEnumerator()
            {
                return new ItemEnumerator(_providers.GetEnumerator());
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private class ItemEnumerator : Collections.EnumeratorBase<TItem>
            {
                private IEnumerator<IExtension<IItemStore<TItem>>> _providersEnumerator;
                /// <summary>
                /// Enumerator over the items of the provider being drained. It is null before the
                /// first provider and whenever a provider gave nothing.
                /// </summary>
                private IEnumerator<TItem> _currentProviderItemsEnumerator;

                public ItemEnumerator(IEnumerator<IExtension<IItemStore<TItem>>> providersEnumerator)
                {
                    _providersEnumerator = providersEnumerator;
                }

                /// <summary>
                /// Disposes both the provider walk and any item enumerator that was only partly
                /// read.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    _providersEnumerator.Dispose();

                    if (_currentProviderItemsEnumerator != null)
                    {
                        _currentProviderItemsEnumerator.Dispose();
                    }
                }

                protected override void Reset()
                {
                    throw new NotSupportedException();
                }

                /// <summary>
                /// Loops until an item is found or the providers run out. It drains the current
                /// item enumerator, then moves to the next provider and builds a new one. A
                /// provider whose TryGetItem or TryGetItems returns false leaves the item
                /// enumerator null, so the loop passes straight to the next provider. Example:
                /// providers A (item x), B (nothing) and C (items y, z) yield x, y, z and then
                /// false.
                /// </summary>
                protected override bool TryMoveNext(out TItem result)
                {
                    var foundNextItem = false;

                    result = default(TItem);

                    while (!foundNextItem)
                    {
                        if (_currentProviderItemsEnumerator != null && _currentProviderItemsEnumerator.MoveNext())
                        {
                            result = _currentProviderItemsEnumerator.Current;
                            foundNextItem = true;
                        }
                        else if (_providersEnumerator.MoveNext())
                        {
                            // Releases the drained enumerator before the next provider replaces
                            // it.
                            if (_currentProviderItemsEnumerator != null)
                            {
                                _currentProviderItemsEnumerator.Dispose();
                                _currentProviderItemsEnumerator = null;
                            }

                            var currentProvider = _providersEnumerator.Current;

                            var isItemProvider = currentProvider as IItemProvider<TItem>;
                            var isItemsProvider = currentProvider as IItemsProvider<TItem>;

                            // An extension that implements both interfaces is treated as a
                            // single-item provider.
                            if (isItemProvider != null)
                            {
                                TItem item;

                                if (isItemProvider.TryGetItem(out item))
                                {
                                    // Wraps the single item in a one-element list so both provider
                                    // kinds share the same draining path.
                                    _currentProviderItemsEnumerator = (new List<TItem>() { item }).GetEnumerator();
                                }
                            }
                            else if (isItemsProvider != null)
                            {
                                IEnumerable<TItem> items;

                                if (isItemsProvider.TryGetItems(out items))
                                {
                                    _currentProviderItemsEnumerator = items.GetEnumerator();
                                }
                            }
                            else
                            {
                                // Thrown during enumeration, not when the store or its extensions
                                // are created.
                                throw new NotSupportedException(String.Format("Unsupported extension type '{0}'", currentProvider.GetType().FriendlyName()));
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    return foundNextItem;
                }
            }
        }

        #endregion
    }

    public class ItemStore<TInput, TItem> : IItemStore<TInput, TItem>, IExtensibleHost<IItemStore<TInput, TItem>>, IExtensibleHost
    {
        /// <summary>
        /// Created lazily under the same lock pattern as in ItemStore&lt;TItem&gt;, here for
        /// extensions that take an input value.
        /// </summary>
        private volatile ICollection<IExtension<IItemStore<TInput, TItem>>> _extensions;
        private object _syncRoot = new object();

        public IEnumerable<IExtension<IItemStore<TInput, TItem>>> Providers
        {
            get { return Extensions.Where(x => x.IsValid); }
        }

        IEnumerable<IExtension> IExtensibleHost.Extensions
        {
            get { return Extensions.Cast<IExtension>(); }
        }

        public IEnumerable<IExtension<IItemStore<TInput, TItem>>> Extensions
        {
            get
            {
                if (_extensions == null)
                {
                    lock (_syncRoot)
                    {
                        if (_extensions == null)
                        {
                            _extensions = ExtensionManager.CreateExtensions<IItemStore<TInput, TItem>>(this);
                        }
                    }
                }

                return _extensions;
            }
        }

        /// <summary>
        /// Unlike the single-type store, this materializes all items with ToArray, so every
        /// provider is queried once and result is a fixed array.
        /// </summary>
        public bool TryGetItems(TInput value, out IEnumerable<TItem> result)
        {
            result = EnumerateItems(value).ToArray();

            return result.Any();
        }

        /// <summary>
        /// Lazy: providers are queried with value only as the caller enumerates, and queried again
        /// on each new enumeration.
        /// </summary>
        public IEnumerable<TItem> GetItems(TInput value)
        {
            return EnumerateItems(value);
        }

        /// <summary>
        /// An iterator method, so no provider runs until the first MoveNext. Providers are visited
        /// in Extensions order, filtered by IsValid, and their items are yielded in that order.
        /// </summary>
        private IEnumerable<TItem> EnumerateItems(TInput value)
        {
            foreach (var item in Providers)
            {
                var isItemProvider = item as IItemProvider<TInput, TItem>;
                var isItemsProvider = item as IItemsProvider<TInput, TItem>;

                if (isItemProvider != null)
                {
                    TItem temp;

                    if (isItemProvider.TryGetItem(value, out temp))
                    {
                        yield return temp;
                    }
                }
                else if (isItemsProvider != null)
                {
                    IEnumerable<TItem> items;

                    if (isItemsProvider.TryGetItems(value, out items))
                    {
                        foreach (var temp in items)
                        {
                            yield return temp;
                        }
                    }
                }
                else
                {
                    throw new NotSupportedException(String.Format("Unsupported extension type '{0}'", item.GetType().FriendlyName()));
                }
            }
        }

        public bool TryGetItem(TInput value, out TItem result)
        {
            return EnumerateItems(value).TryGetFirst(out result);
        }

        /// <summary>
        /// Throws InvalidOperationException, with no message, when no provider yields an item for
        /// value.
        /// </summary>
        public TItem GetItem(TInput value)
        {
            TItem result;

            if (!TryGetItem(value, out result))
            {
                throw new InvalidOperationException();
            }

            return result;
        }
    }
}
