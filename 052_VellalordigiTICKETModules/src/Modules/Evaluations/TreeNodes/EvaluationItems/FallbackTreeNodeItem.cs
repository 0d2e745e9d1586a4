/*
 * A tree node item whose children are not produced through the base constructor's function, which
 * returns null for every input. Instead they are set from outside as a list of matching items.
 * That list is created lazily as an ObservableList and handed once to the base as the child items.
 * SetMatchingItems refills it in place, raises MatchingItemsChanged, and then raises one
 * CollectionChanged event for each difference between the old and new contents.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes.EvaluationItems
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Collections;

    internal class FallbackTreeNodeItem
        : TreeNodeItem, IFallbackEvaluationItem, INotifyCollectionChanged
    {
        /// <summary>
        /// Created on first access through OverrideItems. The same instance is kept from then on,
        /// so the child list built from it in EnsureItems stays current.
        /// </summary>
        private IList<TreeNodeItem> _OverrideItems;

        public FallbackTreeNodeItem(
            ITreeNodeLevelDescriptor nodeLevelDescriptor, [CanBeNull] TreeNodeItem parent)
            : base(x => null, nodeLevelDescriptor, parent)
        {
        }

        private IEnumerable<TreeNodeItem> OverrideItems
        {
            get
            {
                this.EnsureObservableItems();

                return _OverrideItems;
            }
        }

        public event EventHandler MatchingItemsChanged;

        public void SetMatchingItems(IEnumerable<IEvaluationItem> value)
        {
            // ToArray takes a copy before the list is cleared; without it, the old and new
            // sequences would be the same list and no changes would be found. Reading
            // OverrideItems also guarantees _OverrideItems exists for the Clear below.
            IEnumerable<TreeNodeItem> oldOverrideItems = this.OverrideItems.ToArray();
            // A null value clears the items; every element must be a TreeNodeItem, or the cast
            // throws. The list the children were built on is refilled, not replaced.
            var overrideItems = (value ?? Enumerable.Empty<IEvaluationItem>()).Cast<TreeNodeItem>().ToArray();
            _OverrideItems.Clear();
            _OverrideItems.AddRange(overrideItems);

            // MatchingItemsChanged is raised before any CollectionChanged event, once per call
            // even when nothing changed.
            OnMatchingItemsChanged();

            this.NotifyOfCollectionChanges(oldOverrideItems, _OverrideItems);
        }

        /// <summary>
        /// Filled only once, with the override list itself, so later matching items show in it and
        /// reach listeners through CollectionChanged.
        /// </summary>
        protected override void EnsureItems(ref IReadOnlyList<TreeNodeItem> items)
        {
            if (items != null)
            {
                return;
            }

            items = this.OverrideItems.AsReadOnlyList();
        }

        private void EnsureObservableItems()
        {
            if (_OverrideItems != null)
            {
                return;
            }

            _OverrideItems = new ObservableList<TreeNodeItem>();
        }

        private void NotifyOfCollectionChanges(
            [CanBeNull] IEnumerable<TreeNodeItem> oldValue, [CanBeNull] IEnumerable<TreeNodeItem> newValue)
        {
            // Both sides are copied to arrays, with null treated as empty, so the change
            // computation works on fixed snapshots.
            oldValue = (oldValue ?? Enumerable.Empty<TreeNodeItem>()).ToArray();
            newValue = (newValue ?? Enumerable.Empty<TreeNodeItem>()).ToArray();

            // Uses the inherited Comparer when one is set, otherwise the default comparison of
            // GetChanges.
            IEnumerable<NotifyCollectionChangedEventArgs> collectionChanges = this.Comparer != null
                ? oldValue.GetChanges(newValue, this.Comparer)
                : oldValue.GetChanges(newValue);

            foreach (NotifyCollectionChangedEventArgs collectionChange in collectionChanges)
            {
                this.OnCollectionChanged(collectionChange);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        
        protected virtual void OnMatchingItemsChanged()
        {
            EventHandler handler = this.MatchingItemsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
