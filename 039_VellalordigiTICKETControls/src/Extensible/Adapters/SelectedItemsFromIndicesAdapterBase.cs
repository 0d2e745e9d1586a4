/*
 * Converts a component's selection between index lists and item lists. SelectedItems turns the
 * current indices into items on read and turns assigned items into indices on write, doing the
 * lookups through InvokeSync. If the component's extensible proxy holds an IItemsSourceAdapter
 * with a non-null ItemsSource, lookups use that collection; otherwise they use the subclass's
 * GetElementAt and GetIndexOf. When the selection changes, SelectedItemsChanged is raised with the
 * new indices translated to items. Subclasses read and write the raw indices.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

#endregion

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /////////////////////////////////////////////////////////////////////////////

    [DebuggerStepThrough]
    internal abstract class SelectedItemsFromIndicesAdapterBase<TComponent>
        : SelectedIndicesAdapterBase<TComponent>, ISelectedItemsAdapter, INotifySelectedItemsChanged, IDisposable
        where TComponent : IComponent
    {
        /////////////////////////////////////////////////////////////////////////////

        public IList SelectedItems
        {
            get
            {
                // A null or empty selection gives null rather than an empty list. The check must
                // come first because the translation helper throws on an empty list.
                return
                    SelectedIndices == null || SelectedIndices.Count == 0
                        ? null
                        : (IList)InvokeSync(
                            new Func<TComponent, IList, IList>(GetTransformedItemsFromIndices),
                            Component, SelectedIndices);
            }

            set
            {
                // An empty assignment becomes null indices instead of reaching the helper, which
                // would throw ArgumentEmptyException.
                SelectedIndices =
                    value == null || value.Count == 0
                        ? null
                        : (IList)InvokeSync(
                            new Func<TComponent, IList, IList>(GetIndicesFromTransformedItems),
                            Component, value);
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        // ISelectedItemsAdapter Implementation

        private IList GetIndicesFromTransformedItems(TComponent component, IList items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            if (items.Count == 0)
                throw new ArgumentEmptyException("items");

            // The result keeps the order of the items, so items {b, a} become {index of b, index
            // of a}. An item that is not found stores whatever the lookup returns for a miss.
            IList result = new int[items.Count];

            IEnumerable collection;

            // A registered items source takes precedence over the component's own items for every
            // item in this call.
            if (TryGetItemsSource(component, out collection))
            {
                for (int i = 0; i < items.Count; i++)
                    result[i] = collection.GetIndexOf(items[i]);
            }
            else
            {
                for (int i = 0; i < items.Count; i++)
                    result[i] = GetIndexOf(component, items[i]);
            }

            return result;
        }

        private static bool TryGetItemsSource(TComponent component, out IEnumerable collection)
        {
            IItemsSourceAdapter itemsSourceAdapter;
            // The out parameter must be assigned here because the short-circuit below can skip the
            // assignment inside the expression.
            collection = null;
            // This returns false both when no IItemsSourceAdapter extension exists and when its
            // ItemsSource is null, and either case falls back to the component's own items.
            return ((IExtensibleObject<IExtensibleProxy>)ExtensibleProxyManager.GetOrAddProxy(component))
                       .Extensions.TryFind(out itemsSourceAdapter)
                   && (collection = itemsSourceAdapter.ItemsSource) != null;
        }

        private IList GetTransformedItemsFromIndices(TComponent component, IList indices)
        {
            if (indices == null)
                throw new ArgumentNullException("indices");
            if (indices.Count == 0)
                throw new ArgumentEmptyException("indices");

            // Indices {2, 0} give {element 2, element 0}. Each entry is unboxed with (int), so a
            // non-int entry throws InvalidCastException.
            IList result = new object[indices.Count];

            IEnumerable collection;

            if (TryGetItemsSource(component, out collection))
            {
                for (int i = 0; i < indices.Count; i++)
                    result[i] = collection.GetElementAt((int)indices[i]);
            }
            else
            {
                for (int i = 0; i < indices.Count; i++)
                    result[i] = GetElementAt(component, (int)indices[i]);
            }

            return result;
        }

        /////////////////////////////////////////////////////////////////////////////

        private EventHandler<ValueChangedEventArgs<IList>> evSelectedItemsChanged;

        public event EventHandler<ValueChangedEventArgs<IList>> SelectedItemsChanged
        {
            add
            {
                EventHandler<ValueChangedEventArgs<IList>> newValue;
                EventHandler<ValueChangedEventArgs<IList>> comparand;
                // Handlers are added without a lock. Each pass combines the new handler with a
                // snapshot, and CompareExchange stores the result only if the field still holds
                // that snapshot. If another thread changed the field first, the loop retries using
                // the value it found.
                EventHandler<ValueChangedEventArgs<IList>> oldValue =
                    evSelectedItemsChanged;

                do
                {
                    comparand = oldValue;

                    newValue = (EventHandler<ValueChangedEventArgs<IList>>)
                        Delegate.Combine(comparand, value);

                    oldValue = Interlocked.CompareExchange(
                        ref evSelectedItemsChanged, newValue, comparand);
                }
                while (oldValue != comparand);
            }

            // Removal uses the same retry loop; removing a handler that was never added leaves the
            // list unchanged.
            remove
            {
                EventHandler<ValueChangedEventArgs<IList>> newValue;
                EventHandler<ValueChangedEventArgs<IList>> comparand;
                EventHandler<ValueChangedEventArgs<IList>> oldValue =
                    evSelectedItemsChanged;

                do
                {
                    comparand = oldValue;

                    newValue = (EventHandler<ValueChangedEventArgs<IList>>)
                        Delegate.Remove(comparand, value);

                    oldValue = Interlocked.CompareExchange(
                        ref evSelectedItemsChanged, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        /////////////////////////////////////////////////////////////////////////////

        protected abstract object GetElementAt(TComponent component, int index);

        protected abstract int GetIndexOf(TComponent component, object value);

        protected override void OnSelectedChanged(
            IList oldValue, IList newValue)
        {
            // The base reaction runs before any SelectedItemsChanged subscriber is called.
            base.OnSelectedChanged(oldValue, newValue);

            // Copying the field to a local keeps a concurrent removal from making it null between
            // the check and the call.
            EventHandler<ValueChangedEventArgs<IList>> eventHandler =
                evSelectedItemsChanged;

            if (eventHandler != null)
            {
                // Items are translated only when there are subscribers. An empty or null selection
                // is reported as null.
                IList selectedItems =
                    newValue == null || newValue.Count <= 0
                        ? null
                        : (IList)InvokeSync(
                            new Func<TComponent, IList, IList>(GetTransformedItemsFromIndices),
                            Component, newValue);

                // The event arguments carry only the new items, not the previous selection.
                eventHandler(this, new ValueChangedEventArgs<IList>(selectedItems));
            }
        }

        protected sealed override IList SelectedGet(TComponent component)
        {
            IList original = SelectedIndicesGet(component);
            // Copying into a new array gives a snapshot, so the returned list does not follow
            // later changes in a live collection such as ListView.SelectedIndices. The boxed ints
            // are copied as they are, which lets the (int) casts in the translation helpers work.
            IList copy = new object[original.Count];

            for (int i = 0; i < original.Count; i++)
                copy[i] = original[i];

            return copy;
        }

        protected sealed override void SelectedSet(TComponent component, IList value)
        {
            // The value is passed on unchanged, so subclasses receive null or a list of int
            // indices.
            SelectedIndicesSet(component, value);
        }

        protected abstract IList SelectedIndicesGet(TComponent component);

        protected abstract void SelectedIndicesSet(TComponent component, IList value);

        /////////////////////////////////////////////////////////////////////////////

        protected override void Dispose(bool disposing)
        {
            // Clearing the handler field before the base disposal drops all subscribers, so later
            // selection changes raise nothing.
            evSelectedItemsChanged = null;

            base.Dispose(disposing);
        }
    }
}
