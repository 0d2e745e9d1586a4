/*
 * Merges the summary items of several module managers into one sorted, read-only view and keeps it
 * in step with them. The constructor subscribes to each manager's Summaries collection and then
 * builds the initial list in comparer order. Change events from the managers are applied under a
 * lock: additions are inserted at their comparer position and removals are taken out by index,
 * each raising its own Add or Remove event with that index. Dispose detaches from the managers
 * exactly once.
 */
namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using Vellalor.digiTICKET.Modules.ModuleManagers;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Collections;

    [SuppressMessage("ReSharper", "BaseMemberCallInDestructor")]
    [SuppressMessage("ReSharper", "ConvertToLambdaExpression")]
    internal class SummaryCollection
        : Disposable, IReadOnlyCollection<ISummaryItem>, INotifyCollectionChanged
    {
        /// <summary>
        /// Handling of manager events is serialized, so inserts and removals coming from several
        /// managers do not interleave in _Summaries.
        /// </summary>
        private readonly object _SyncModuleManagerCollectionChanged = new object();
        private IComparer<ISummaryItem> _Comparer;
        private IModuleManager[] _ModuleManagers;
        private IList<ISummaryItem> _Summaries;

        public SummaryCollection(
            [NotNull] IEnumerable<IModuleManager> moduleManagers, [NotNull] IComparer<ISummaryItem> comparer)
        {
            if (moduleManagers == null)
            {
                throw new ArgumentNullException("moduleManagers");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            _Comparer = comparer;
            _ModuleManagers = moduleManagers.ToArray();

            // Each manager's Summaries must implement INotifyCollectionChanged, or this cast
            // throws InvalidCastException.
            foreach (INotifyCollectionChanged moduleManager in _ModuleManagers.Select(x => x.Summaries).Cast<INotifyCollectionChanged>())
            {
                moduleManager.CollectionChanged += OnModuleManagerCollectionChanged;
            }

            // A private copy sorted with the supplied comparer; afterwards, order is kept by
            // inserting each new item at its computed position instead of re-sorting.
            _Summaries = _ModuleManagers.Select(x => x.Summaries).SelectMany(x => x).OrderBy(_Comparer).ToList();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ISummaryItem> GetEnumerator()
        {
            return _Summaries.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count
        {
            get
            {
                return _Summaries.Count;
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;

            if (collectionChanged != null)
            {
                collectionChanged(this, e);
            }
        }

        [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
        private void OnModuleManagerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            lock (_SyncModuleManagerCollectionChanged)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        OnSummaryItemsAdded(e.NewItems);
                        return;
                    case NotifyCollectionChangedAction.Remove:
                        OnSummaryItemsRemoved(e.OldItems);
                        return;
                    case NotifyCollectionChangedAction.Replace:
                        // The old items are removed first and the new ones are inserted at their
                        // sorted positions, not at the replaced index.
                        OnSummaryItemsRemoved(e.OldItems);
                        OnSummaryItemsAdded(e.NewItems);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        throw new NotSupportedException();
                    case NotifyCollectionChangedAction.Reset:
                        // Finds the items still in this list that no manager holds any more, and
                        // removes them one by one.
                        ISummaryItem[] work = _Summaries.Except(_ModuleManagers.Select(x => x.Summaries).SelectMany(x => x)).ToArray();
                        OnSummaryItemsRemoved(work);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        private void OnSummaryItemsAdded(IList items)
        {
            foreach (ISummaryItem item in items)
            {
                // Items are inserted one at a time, so each event index reflects earlier inserts
                // from the same batch. For example, adding B to [A, C] gives index 1 and an Add
                // event for B at 1.
                int index = _Summaries.GetInsertIndex(item, _Comparer);

                _Summaries.Insert(index, item);

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
        }

        private void OnSummaryItemsRemoved(IList items)
        {
            foreach (ISummaryItem item in items)
            {
                // An item not in the list gives -1, and RemoveAt then throws
                // ArgumentOutOfRangeException.
                int index = _Summaries.IndexOf(item);

                _Summaries.RemoveAt(index);

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Interlocked.Exchange hands the array to only one caller; a repeated or
                // concurrent Dispose gets null and skips the detach.
                IModuleManager[] moduleManagers = Interlocked.Exchange(ref _ModuleManagers, null);
                if (moduleManagers != null)
                {
                    foreach (INotifyCollectionChanged moduleManager in moduleManagers.Select(x => x.Summaries).Cast<INotifyCollectionChanged>())
                    {
                        moduleManager.CollectionChanged -= OnModuleManagerCollectionChanged;
                    }
                }

                _Comparer = null;
            }

            base.Dispose(disposing);
        }
    }
}
