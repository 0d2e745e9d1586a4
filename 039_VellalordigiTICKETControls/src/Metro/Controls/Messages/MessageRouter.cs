/*
 * Routes window messages through a list of handler objects: filters run first and can stop a
 * message, then the window procedure delegate runs, then notifiers observe the result. Every
 * handler sits once in _Items, whose order sets the dispatch order for all handlers. Each handler
 * is also registered in a lookup: keyed by message id when it implements IStaticMessageHandler
 * with non-null MessageIds, or in a catch-all list otherwise. Add, Insert and the Remove overloads
 * keep _Items and these lookups in step, and a null collection stands for an empty one throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    // does not disallow filters to remove themselves while filtering

    internal class MessageRouter : IDisposable, IList, IRelayThemeChanged
    {
        /// <summary>
        /// Master list of handlers in dispatch order; Compare ranks handlers by their position
        /// here, so an earlier position means an earlier call. Null while empty.
        /// </summary>
        private IList<object> _Items;

        /// <summary>
        /// Filters with no message id list; they are offered every message.
        /// </summary>
        private IList<IMessageFilter> _NonStaticFilters;

        private IList<IMessageNotifier> _NonStaticNotifiers;

        /// <summary>
        /// Filters keyed by each id in their MessageIds; one filter can appear under several ids.
        /// </summary>
        private IDictionary<int, IList<IMessageFilter>> _StaticFilters;

        private IDictionary<int, IList<IMessageNotifier>> _StaticNotifiers;

        /// <summary>
        /// Only Clear takes this lock.
        /// </summary>
        private object _SyncRoot = new object();

        /// <summary>
        /// Called between the filter pass and the notifier pass; null after disposal or when the
        /// protected constructor is used.
        /// </summary>
        private WndProcDelegate _WndProcDelegate;

        public MessageRouter([NotNull] WndProcDelegate wndProcDelegate)
            : this()
        {
            if (wndProcDelegate == null)
            {
                throw new ArgumentNullException("wndProcDelegate");
            }

            _WndProcDelegate = wndProcDelegate;
        }

        /// <summary>
        /// Leaves _WndProcDelegate null, so RouteMessage only runs handlers and no window
        /// procedure.
        /// </summary>
        protected MessageRouter()
        {}

        public int Count
        {
            get
            {
                // One read into a local, so the null check and the use always see the same list
                // even if _Items is set to null in between.
                var value = _Items;
                return value == null ? 0 : value.Count;
            }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return _SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            var value = _Items;
            if (value != null)
            {
                foreach (var item in value)
                {
                    array.SetValue(item, index++);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IEnumerator GetEnumerator()
        {
            var value = _Items;
            return value == null ? Enumerable.Empty<object>().GetEnumerator() : value.GetEnumerator();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        public object this[int index]
        {
            get
            {
                var items = _Items;
                // An empty router has no list, so any index fails with InvalidOperationException
                // rather than an out-of-range error.
                if (items == null)
                {
                    throw new InvalidOperationException();
                }

                return items[index];
            }
            // Replacing by index is not supported because a slot swap would bypass the filter and
            // notifier registration.
            set { throw new NotSupportedException(); }
        }

        public int Add(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            int result = -1;

            // An object that is both a filter and a notifier goes into _Items once but is
            // registered in both lookups; result stays -1 only if it is neither.
            var filter = value as IMessageFilter;
            if (filter != null)
            {
                var items = GetOrCreateItems();
                result = items.Count;
                items.Add(value);
                AddItem(filter, ref _StaticFilters, ref _NonStaticFilters);
            }

            var notifier = value as IMessageNotifier;
            if (notifier != null)
            {
                if (result == -1)
                {
                    var items = GetOrCreateItems();
                    result = items.Count;
                    items.Add(value);
                }

                AddItem(notifier, ref _StaticNotifiers, ref _NonStaticNotifiers);
            }

            if (result == -1)
            {
                // A Type is instantiated through Activator.CreateInstance and added in its place;
                // the new instance must itself be a filter or notifier, otherwise the recursive
                // call throws because it is not a Type.
                var type = value as Type;
                if (type == null)
                {
                    throw new ArgumentException(string.Format("Value must be of type {0} or {1}",
                                                              typeof(IMessageFilter).Name, typeof(IMessageNotifier).Name),
                                                "value");
                }

                result = Add(Activator.CreateInstance(type));
            }

            return result;
        }

        public void Clear()
        {
            IList<object> items;
            lock (SyncRoot)
            {
                _NonStaticFilters = null;
                _NonStaticNotifiers = null;
                _StaticFilters = null;
                _StaticNotifiers = null;
                // The lookups and the list are detached under the lock, and the disposable
                // handlers are disposed after it is released.
                items = Interlocked.Exchange(ref _Items, null);
            }

            if (items != null)
            {
                foreach (var disposable in items.OfType<IDisposable>())
                {
                    disposable.Dispose();
                }
            }
        }

        public bool Contains(object value)
        {
            var items = _Items;
            return items != null && items.Contains(value);
        }

        public int IndexOf(object value)
        {
            var items = _Items;
            return items == null ? -1 : items.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var added = false;

            var filter = value as IMessageFilter;
            if (filter != null)
            {
                // Inserting shifts later items but keeps their relative order, so the
                // already-sorted lookup lists stay valid; AddItem places only the new handler.
                GetOrCreateItems().Insert(index, value);
                added = true;
                AddItem(filter, ref _StaticFilters, ref _NonStaticFilters);
            }

            var notifier = value as IMessageNotifier;
            if (notifier != null)
            {
                if (!added)
                {
                    GetOrCreateItems().Insert(index, value);
                    added = true;
                }

                AddItem(notifier, ref _StaticNotifiers, ref _NonStaticNotifiers);
            }

            if (!added)
            {
                var type = value as Type;
                if (type == null)
                {
                    throw new ArgumentException(string.Format("Value must be of type {0} or {1}",
                                                              typeof(IMessageFilter).Name, typeof(IMessageNotifier).Name),
                                                "value");
                }

                Insert(index, Activator.CreateInstance(type));
            }
        }

        void IList.Remove(object value)
        {
            Remove(value);
        }

        public void RemoveAt(int index)
        {
            var items = _Items;
            if (items != null)
            {
                // Goes through Remove so the handler also leaves its filter and notifier lookups.
                Remove(items[index]);
            }
        }

        public void OnRelayThemeChanged()
        {
            var items = _Items;
            if (items != null)
            {
                // Copied to an array first, so a handler that changes the router during its
                // callback does not disturb this loop.
                var values = items.OfType<IRelayThemeChanged>().ToArray();
                foreach (var value in values)
                {
                    value.OnRelayThemeChanged();
                }
            }
        }

        /// <summary>
        /// Registers one handler in either the id-keyed dictionary or the catch-all list, creating
        /// either collection on first use. Each touched list is re-sorted by _Items position, which
        /// is why the handler must already be in _Items.
        /// </summary>
        private void AddItem<T>(T item, ref IDictionary<int, IList<T>> staticDictionary,
                                ref IList<T> nonStaticItems)
        {
            IEnumerable<int> ids;
            if (TryGetMessageIds(item, out ids))
            {
                if (staticDictionary == null)
                {
                    staticDictionary = new Dictionary<int, IList<T>>();
                }

                foreach (var id in ids)
                {
                    IList<T> items;
                    if (!staticDictionary.TryGetValue(id, out items))
                    {
                        items = new List<T>();
                        staticDictionary[id] = items;
                    }

                    items.Add(item);
                    items.Sort(Compare);
                }
            }
            else
            {
                if (nonStaticItems == null)
                {
                    nonStaticItems = new List<T>();
                }

                nonStaticItems.Add(item);
                nonStaticItems.Sort(Compare);
            }
        }

        public void Ensure([NotNull] Type item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Matches exact runtime types only: an instance of a subclass does not count, so
            // Ensure(typeof(Base)) still adds a Base even when a Derived is present.
            if (AllTypes.All(x => x != item))
            {
                Add(item);
            }
        }

        public void EnsureAll([NotNull] IEnumerable<Type> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (var item in items)
            {
                Ensure(item);
            }
        }

        /// <summary>
        /// Snapshots the input with ToList so handlers may be removed during enumeration. Enabled
        /// is read lazily as each item is reached, and items that do not implement
        /// IEnableableMessageHandler always pass.
        /// </summary>
        private static IEnumerable<T> GetEnabled<T>(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
            {
                var enableableItem = item as IEnableableMessageHandler;
                if (enableableItem == null || enableableItem.Enabled)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Builds the handlers for one message id. When both id-specific and catch-all handlers
        /// exist, they are merged and re-ordered by _Items position. Example: _Items = [A
        /// catch-all, B keyed to id 15, C catch-all]; message 15 yields A, B, C, and any other
        /// message yields A, C.
        /// </summary>
        private IEnumerable<T> GetItems<T>(int messageId, IDictionary<int, IList<T>> staticDictionary,
                                           IList<T> nonStaticItems)
        {
            IEnumerable<T> result;
            IList<T> staticItems;
            if (staticDictionary != null && staticDictionary.TryGetValue(messageId, out staticItems))
            {
                result = nonStaticItems == null
                             ? GetEnabled(staticItems)
                             : GetEnabled(nonStaticItems).Concat(GetEnabled(staticItems)).OrderBy(x => x, Comparer<T>.Create(Compare));

            }
            else if (nonStaticItems != null)
            {
                result = GetEnabled(nonStaticItems);
            }
            else
            {
                result = Enumerable.Empty<T>();
            }

            return result;
        }

        /// <summary>
        /// Lazily creates the list; Remove sets it back to null when the last item leaves.
        /// </summary>
        private IList<object> GetOrCreateItems()
        {
            if (_Items == null)
            {
                _Items = new List<object>();
            }

            return _Items;
        }

        private IEnumerable<Type> AllTypes
        {
            get
            {
                var items = _Items;
                return items == null ? Enumerable.Empty<Type>() : items.Select(x => x.GetType());
            }
        }

        private int Compare<T>(T x, T y)
        {
            // Ranks by current index in _Items; an object not in the list gets -1 and sorts first.
            return _Items.IndexOf(x).CompareTo(_Items.IndexOf(y));
        }

        public bool Remove(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var removed = false;

            var items = _Items;
            if (items != null)
            {
                // Whole object first; if that fails and the value is a Type, every instance of
                // that type, subclasses included, is removed instead.
                if (items.Remove(value))
                {
                    // Keeps the rule that an empty router holds a null list.
                    if (items.Count == 0)
                    {
                        _Items = null;
                    }

                    var filter = value as IMessageFilter;
                    if (filter != null)
                    {
                        RemoveItem(filter, ref _StaticFilters, ref _NonStaticFilters);
                    }

                    var notifier = value as IMessageNotifier;
                    if (notifier != null)
                    {
                        RemoveItem(notifier, ref _StaticNotifiers, ref _NonStaticNotifiers);
                    }

                    removed = true;
                }
                else
                {
                    var type = value as Type;
                    if (type != null)
                    {
                        removed = Remove(type);
                    }
                }
            }

            return removed;
        }

        public bool Remove([NotNull] Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            var removed = false;

            var items = _Items;
            if (items != null)
            {
                // Materialised with ToArray because each Remove call changes the list being
                // searched.
                var itemsToRemove = items.Where(type.IsInstanceOfType).ToArray();
                removed = itemsToRemove.Length > 0;
                foreach (var item in itemsToRemove)
                {
                    Remove(item);
                }
            }

            return removed;
        }

        public bool RemoveAll([NotNull] IEnumerable<Type> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            var result = false;

            foreach (var type in items)
            {
                // Remove comes first so it runs for every type; with result on the left, || would
                // skip the remaining removals once result became true.
                result = Remove(type) || result;
            }

            return result;
        }

        /// <summary>
        /// Undoes AddItem. It reads MessageIds again, so that property must yield the same ids it
        /// gave at registration or entries stay behind. Emptied id lists are dropped, and once the
        /// dictionary is empty it is set to null and the loop stops. If the dictionary is already
        /// null, a keyed handler falls through to the catch-all list, where Remove finds nothing.
        /// </summary>
        private void RemoveItem<T>(T item, ref IDictionary<int, IList<T>> staticDictionary,
                                   ref IList<T> nonStaticItems)
        {
            IEnumerable<int> ids;
            if (staticDictionary != null && TryGetMessageIds(item, out ids))
            {
                foreach (var id in ids)
                {
                    IList<T> items;
                    if (staticDictionary.TryGetValue(id, out items))
                    {
                        if (items.Remove(item) && items.Count == 0)
                        {
                            if (staticDictionary.Remove(id) && staticDictionary.Count == 0)
                            {
                                staticDictionary = null;
                                break;
                            }
                        }
                    }
                }
            }
            else if (nonStaticItems != null)
            {
                if (nonStaticItems.Remove(item) && nonStaticItems.Count == 0)
                {
                    nonStaticItems = null;
                }
            }
        }

        /// <summary>
        /// A filter returning true ends routing: later filters, the window procedure and all
        /// notifiers are skipped. Filters receive m by ref, so they can rewrite it before the
        /// window procedure runs. Notifiers are looked up by m.Msg after the window procedure, so
        /// they see its Result and any rewritten message id.
        /// </summary>
        public void RouteMessage(ref Message m)
        {
            var prevent = false;

            foreach (var filter in GetItems(m.Msg, _StaticFilters, _NonStaticFilters))
            {
                prevent = filter.PreFilterMessage(ref m);
                if (prevent)
                {
                    break;
                }
            }

            if (!prevent)
            {
                if (_WndProcDelegate != null)
                {
                    _WndProcDelegate(ref m);
                }

                foreach (var notifier in GetItems(m.Msg, _StaticNotifiers, _NonStaticNotifiers))
                {
                    notifier.Notify(ref m);
                }
            }
        }

        ~MessageRouter()
        {
            // With disposing false nothing is released; handler cleanup happens only through
            // Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Does what Clear does, and also empties the detached list and drops the window procedure
        /// delegate; it takes no lock.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _NonStaticFilters = null;
                _NonStaticNotifiers = null;
                _StaticFilters = null;
                _StaticNotifiers = null;
                var value = Interlocked.Exchange(ref _Items, null);
                if (value != null)
                {
                    foreach (var disposable in value.OfType<IDisposable>())
                    {
                        disposable.Dispose();
                    }

                    value.Clear();
                }

                // After this, RouteMessage runs no handlers and skips the window
                // procedure.
                _WndProcDelegate = null;
            }
        }

        /// <summary>
        /// A handler counts as id-specific only when it implements IStaticMessageHandler and its
        /// MessageIds is non-null; a null list makes it a catch-all handler.
        /// </summary>
        private static bool TryGetMessageIds(object item, out IEnumerable<int> result)
        {
            var staticItem = item as IStaticMessageHandler;
            result = staticItem == null ? null : staticItem.MessageIds;
            return result != null;
        }
    }
}
