/*
 * Keeps a WinForms control's child collection in step with any IEnumerable. Each source element is
 * turned into a control item by the item provider, optionally decorated, and added in source
 * order, so control position i stands for source element i. Setting ItemsSource or ItemProvider
 * tears down the old pair and rebuilds from the new one. When the source implements
 * INotifyCollectionChanged, its change events are replayed on the control as inserts and removals.
 * Subclasses supply the Add, Insert, RemoveAt and Clear primitives for their control type. Control
 * access goes through the Invoke overloads, which marshal to the control's UI thread and do
 * nothing once the control has been collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public abstract class ItemsSourceHelper<TControl, TItem> : IDisposable where TControl : Control
    {
        /// <summary>
        /// Fallback used when ItemComparer is null. EqualityComparer&lt;Object&gt;.Default compares
        /// through Object.Equals, so null matches only null.
        /// </summary>
        private static readonly IEqualityComparer _DefaultComparer;
        private IAssociatedItemProvider<TItem> _ItemProvider;
        private IEnumerable _ItemsSource;
        /// <summary>
        /// Held weakly so that the helper does not keep the control alive, even while the source
        /// collection keeps the helper alive through its CollectionChanged subscription.
        /// </summary>
        private WeakReference _WeakControl;

        static ItemsSourceHelper()
        {
            ItemsSourceHelper<TControl, TItem>._DefaultComparer = EqualityComparer<Object>.Default;
        }

        protected ItemsSourceHelper([NotNull] TControl control)
        {
            if (control == null) throw new ArgumentNullException("control");

            _WeakControl = new WeakReference(control);
        }

        protected ItemsSourceHelper([NotNull] TControl control, [NotNull] IAssociatedItemProvider<TItem> itemProvider)
            : this(control)
        {
            if (itemProvider == null) throw new ArgumentNullException("itemProvider");

            ItemProvider = itemProvider;
        }

        /// <summary>
        /// Used by the index lookups to match selection values against source elements; null falls
        /// back to _DefaultComparer.
        /// </summary>
        public IEqualityComparer ItemComparer { get; set; }

        /// <summary>
        /// Optional; when set, it receives each source element together with the item just built
        /// from it by the provider.
        /// </summary>
        public IItemDecorator<TItem> ItemDecorator { get; set; }

        public IAssociatedItemProvider<TItem> ItemProvider
        {
            get { return _ItemProvider; }
            set
            {
                // Interface values cannot overload !=, so this is a reference comparison;
                // assigning the same provider again does not rebuild the control.
                if (_ItemProvider != value)
                {
                    var oldValue = _ItemProvider;

                    _ItemProvider = value;
                    // The current source is passed as both old and new, so the rebuild clears the
                    // items made by the old provider and recreates them with the new one.
                    OnItemsSourceItemProviderChanged(_ItemsSource, oldValue, _ItemsSource, value);
                }
            }
        }

        public IEnumerable ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                // Only a different instance triggers a rebuild; changes inside the same collection
                // reach the control through CollectionChanged instead.
                if (!ReferenceEquals(_ItemsSource, value))
                {
                    var oldValue = _ItemsSource;

                    _ItemsSource = value;
                    OnItemsSourceItemProviderChanged(oldValue, _ItemProvider, value, _ItemProvider);
                }
            }
        }

        /// <summary>
        /// Subclass primitives for the control's child list: Add appends, and Insert and RemoveAt
        /// address control positions that must line up with source positions.
        /// </summary>
        protected abstract void Add(TControl control, TItem value);

        protected abstract void Clear(TControl control);

        private TItem GetItem(Object value)
        {
            // Building an item without a provider fails here rather than producing a null item.
            if (_ItemProvider == null) throw new InvalidOperationException();

            var item = _ItemProvider.GetItem<TItem>(value);

            if (ItemDecorator != null)
            {
                ItemDecorator.DecorateItem(value, item);
            }

            return item;
        }

        /// <summary>
        /// Maps a control position back to its source element by enumerating the source, so the
        /// cost grows with the index. For example, index 2 on the source [a, b, c] returns c, while
        /// index 3 throws IndexOutOfRangeException.
        /// </summary>
        protected Object GetItemsSourceElementAt(int index)
        {
            if (_ItemsSource == null) throw new InvalidOperationException();

            Object value = null;
            bool found = false;
            int i = -1;

            foreach (Object current in _ItemsSource)
            {
                if ((i += 1) == index)
                {
                    value = current;
                    found = true;
                    break;
                }
            }

            if (!found) throw new IndexOutOfRangeException();

            return value;
        }

        /// <summary>
        /// Resolves several positions in one pass over the source, and values[j] receives the
        /// element at position indices[j], so the result keeps the caller's order. The inner search
        /// stops at the first match, so a position listed twice fills only its first slot. That
        /// unfilled slot makes the call throw, as does any position past the end.
        /// </summary>
        protected Object[] GetItemsSourceElementsAt([NotNull] params int[] indices)
        {
            if (indices == null) throw new ArgumentNullException("indices");
            if (_ItemsSource == null) throw new InvalidOperationException();

            var values = new Object[indices.Length];
            var found = new BitArray(indices.Length, false);
            int i = -1;

            foreach (Object current in _ItemsSource)
            {
                i++;

                int j = -1;

                while ((j = Array.IndexOf(indices, i, j + 1)) > -1)
                {
                    values[j] = current;
                    found[j] = true;
                    break;
                }
            }

            if (found.Cast<bool>().Any(x => !x)) throw new IndexOutOfRangeException();

            return values;
        }

        /// <summary>
        /// Returns the position of the first source element the comparer considers equal to value,
        /// or -1 when none matches.
        /// </summary>
        protected int GetItemsSourceIndexOf(Object value)
        {
            if (_ItemsSource == null) throw new InvalidOperationException();

            int index = -1;
            int i = -1;
            IEqualityComparer comparer = ItemComparer ?? ItemsSourceHelper<TControl, TItem>._DefaultComparer;

            foreach (Object current in _ItemsSource)
            {
                i += 1;

                if (comparer.Equals(current, value))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// For each entry of values, gives the position of the first equal source element, in the
        /// order of values; equal entries all get the same position. An empty list returns an empty
        /// array without enumerating the source, while any value with no match throws
        /// InvalidOperationException.
        /// </summary>
        protected int[] GetItemsSourceIndicesOf([NotNull] IList values)
        {
            if (values == null) throw new ArgumentNullException("values");
            if (_ItemsSource == null) throw new InvalidOperationException();

            var indices = new int[values.Count];
            var found = new BitArray(values.Count, false);

            if (values.Count > 0)
            {
                int i = -1;
                IEqualityComparer comparer = ItemComparer ?? ItemsSourceHelper<TControl, TItem>._DefaultComparer;

                foreach (Object currentValue in _ItemsSource)
                {
                    i += 1;

                    for (int j = 0; j < values.Count; j++)
                    {
                        // Skips entries already matched, so each keeps its earliest position.
                        if (found[j]) continue;
                        if (!comparer.Equals(currentValue, values[j])) continue;

                        indices[j] = i;
                        found[j] = true;
                    }
                }

                if (found.Cast<bool>().Any(x => !x)) throw new InvalidOperationException();
            }

            return indices;
        }

        /// <summary>
        /// Runs the action on the control's UI thread. From another thread, Control.Invoke blocks
        /// the caller until the action finishes; otherwise the action is called directly. If the
        /// control has been collected, the action is skipped.
        /// </summary>
        protected void Invoke([NotNull] Action<TControl> action)
        {
            TControl control;

            if (TryGetControl(out control))
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(action, new object[] { control });
                }
                else
                {
                    action(control);
                }
            }
        }

        protected void Invoke<TValue>([NotNull] Action<TControl, TValue> action, TValue value)
        {
            TControl control;

            if (TryGetControl(out control))
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(action, new object[] { control, value });
                }
                else
                {
                    action(control, value);
                }
            }
        }

        protected TOut Invoke<TOut>([NotNull] Func<TControl, TOut> func)
        {
            return Invoke<TOut>(func, default(TOut));
        }

        /// <summary>
        /// Like the void overloads, but returns defaultValue instead of calling func when the
        /// control has been collected; the single-argument overload passes default(TOut).
        /// </summary>
        protected TOut Invoke<TOut>([NotNull] Func<TControl, TOut> func, TOut defaultValue)
        {
            TOut value;
            TControl control;

            if (TryGetControl(out control))
            {
                if (control.InvokeRequired)
                {
                    value = (TOut)control.Invoke(func, new object[] { control });
                }
                else
                {
                    value = func(control);
                }
            }
            else
            {
                value = defaultValue;
            }

            return value;
        }

        protected void Invoke<TValue1, TValue2>([NotNull] Action<TControl, TValue1, TValue2> action, TValue1 value1, TValue2 value2)
        {
            TControl control;

            if (TryGetControl(out control))
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(action, new object[] { control, value1, value2 });
                }
                else
                {
                    action(control, value1, value2);
                }
            }
        }

        protected void Invoke<TValue1, TValue2, TValue3, TValue4>([NotNull] Action<TControl, TValue1, TValue2, TValue3, TValue4> action, TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4)
        {
            TControl control;

            if (TryGetControl(out control))
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(action, new object[] { control, value1, value2, value3, value4 });
                }
                else
                {
                    action(control, value1, value2, value3, value4);
                }
            }
        }

        /// <summary>
        /// Collection events may be raised on any thread, so their handling is forwarded through
        /// Invoke to the control's thread.
        /// </summary>
        private void OnItemsSourceCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Invoke<NotifyCollectionChangedEventArgs>(OnItemsSourceCollectionChanged, e);
        }

        private void OnItemsSourceCollectionChanged(TControl control, NotifyCollectionChangedEventArgs e)
        {
            // Layout is suspended so that a batch of removals and inserts is laid out once, when
            // ResumeLayout(true) runs at the end.
            control.SuspendLayout();

            switch (e.Action)
            {
                // Reset carries no items, so the control is emptied and refilled from the source.
                case NotifyCollectionChangedAction.Reset:
                    {
                        Clear(control);
                        foreach (Object current in _ItemsSource)
                        {
                            Add(control, GetItem(current));
                        }
                        break;
                    }

                default:
                    {
                        // Covers Add, Remove, Replace and Move alike: old items are removed first,
                        // then new ones are inserted. Every removal uses OldStartingIndex because
                        // later items shift down, so removing two items starting at 3 calls
                        // RemoveAt(3) twice.
                        if (e.OldItems != null)
                        {
                            foreach (Object current in e.OldItems)
                            {
                                RemoveAt(control, e.OldStartingIndex);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            // The index advances with each insert so new items keep their order;
                            // two items at NewStartingIndex 1 go to positions 1 and 2.
                            int newStartingIndex = e.NewStartingIndex;

                            foreach (Object current in e.NewItems)
                            {
                                Insert(control, newStartingIndex++, GetItem(current));
                            }
                        }

                        break;
                    }
            }

            control.ResumeLayout(true);
        }

        private void OnItemsSourceItemProviderChanged(IEnumerable oldItemsSource, IAssociatedItemProvider<TItem> oldItemProvider, IEnumerable newItemsSource, IAssociatedItemProvider<TItem> newItemProvider)
        {
            // Only reaches the control when at least one side is a complete source and provider
            // pair, since a half-set pair has nothing to clear or build.
            if ((oldItemsSource != null && oldItemProvider != null) || (newItemsSource != null && newItemProvider != null))
            {
                Invoke<IEnumerable, IAssociatedItemProvider<TItem>, IEnumerable, IAssociatedItemProvider<TItem>>(OnItemsSourceItemProviderChanged, oldItemsSource, oldItemProvider, newItemsSource, newItemProvider);
            }
        }

        private void OnItemsSourceItemProviderChanged(TControl control, IEnumerable oldItemsSource, IAssociatedItemProvider<TItem> oldItemProvider, IEnumerable newItemsSource, IAssociatedItemProvider<TItem> newItemProvider)
        {
            control.SuspendLayout();

            // The old pair built the current items, so it is unsubscribed before the control is
            // emptied; otherwise its later changes would be replayed on items that belong to the
            // new source.
            if (oldItemsSource != null && oldItemProvider != null)
            {
                var o = oldItemsSource as INotifyCollectionChanged;

                if (o != null)
                {
                    o.CollectionChanged -= OnItemsSourceCollectionChanged;
                }

                Clear(control);
            }

            if (newItemsSource != null && newItemProvider != null)
            {
                // Items are filled before subscribing, so positions already match the source when
                // the first change event arrives.
                foreach (Object current in newItemsSource)
                {
                    Add(control, GetItem(current));
                }

                var n = newItemsSource as INotifyCollectionChanged;

                if (n != null)
                {
                    n.CollectionChanged += OnItemsSourceCollectionChanged;
                }
            }

            control.ResumeLayout();
        }

        /// <summary>
        /// Gives false once the control has been garbage collected, which is how each Invoke
        /// overload decides to skip its work.
        /// </summary>
        protected bool TryGetControl(out TControl result)
        {
            result = _WeakControl.Target as TControl;
            return result != null;
        }

        protected abstract void Insert(TControl control, int index, TItem value);

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ItemsSource is cleared before ItemProvider so the old pair is still complete
                // when the rebuild runs, which unsubscribes from the source and empties the
                // control. Clearing the provider afterwards finds no pair and does nothing.
                ItemsSource = null;
                ItemProvider = null;
                ItemDecorator = null;
                _WeakControl = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void RemoveAt(TControl control, int index);
    }
}
