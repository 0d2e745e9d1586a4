/*
 * One level of a chained tree selection: each evaluation offers the items under a parent node and
 * lets one be selected. A root-level instance gets a fixed root item as its items source in
 * Initialize. Other levels take theirs from the previous evaluation's selection through
 * OnPreviousSelectedItemChanged. When the selected item is a FallbackTreeNodeItem, the evaluation
 * listens to its CollectionChanged and re-raises a selection change with the same item, so
 * dependents react when the fallback's matching items change.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes.Evaluations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes.EvaluationItems;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public class TreeNodeItemEvaluation
        : Evaluation<TreeNodeItem>
    {
        private readonly ITreeNodeLevelDescriptor _NodeLevelDescriptor;
        /// <summary>
        /// Null when built with the descriptor-only constructor; the parent node then comes from
        /// the previous evaluation's selection.
        /// </summary>
        private readonly TreeNodeItem _RootItem;

        public TreeNodeItemEvaluation(ITreeNodeLevelDescriptor nodeLevelDescriptor)
        {
            _NodeLevelDescriptor = nodeLevelDescriptor;
        }

        public TreeNodeItemEvaluation([NotNull] TreeNodeItem rootItem, ITreeNodeLevelDescriptor nodeLevelDescriptor)
        {
            if (rootItem == null)
            {
                throw new ArgumentNullException("rootItem");
            }

            _RootItem = rootItem;
            _NodeLevelDescriptor = nodeLevelDescriptor;
        }

        public override Type EvaluationItemValueType
        {
            get
            {
                return _NodeLevelDescriptor.ValueType;
            }
        }

        public Boolean IncludeFallback
        {
            get
            {
                // Needs a parent node: either a root item, or a previous TreeNodeItemEvaluation
                // whose selection is a TreeNodeItem. Otherwise ParentNode is null and this throws.
                return ParentNode.FallbackValue != null;
            }
        }

        public override Boolean IsValid
        {
            get
            {
                // For example, with a previous level that has nothing selected, this level is
                // invalid even if it has a selection itself. The first level, which has no
                // Previous, needs only a selection.
                return (Previous == null || Previous.IsValid) && (!Equals(SelectedItem, null));
            }
        }

        [SuppressMessage("ReSharper", "ValueParameterNotUsed")]
        public override IEnumerable<TreeNodeItem> ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }

            // The items source is set only internally through base.ItemsSource; any outside
            // assignment throws.
            set
            {
                throw new NotSupportedException();
            }
        }

        public override String Name
        {
            get
            {
                return _NodeLevelDescriptor.Name;
            }
        }

        private TreeNodeItem ParentNode
        {
            get
            {
                return _RootItem ?? PreviousTreeNodeItemEvaluation.SelectedItem as TreeNodeItem;
            }
        }

        private TreeNodeItemEvaluation PreviousTreeNodeItemEvaluation
        {
            get
            {
                return Previous as TreeNodeItemEvaluation;
            }
        }

        protected override void Initialize()
        {
            if (_RootItem != null)
            {
                // A TreeNodeItem is itself an IEnumerable<TreeNodeItem>, so the node serves
                // directly as the item sequence.
                base.ItemsSource = _RootItem;
            }
        }

        [SuppressMessage("ReSharper", "OperatorIsCanBeUsed")]
        private void OnFallbackCollectionChanged(Object sender, EventArgs e)
        {
            try
            {
                // Same item as old and new, passed straight to the base, so the fallback
                // subscription is left untouched. Exceptions go to ExceptionHandler instead of
                // back into the code that raised the collection event.
                base.OnSelectedItemChanged(this.SelectedItem, this.SelectedItem);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        protected override void OnOnlyOneItemInItemsSource(IEvaluationItem item)
        {
            // Checked before the base call. If the single item was already the selection, a
            // same-item change notification is raised afterwards.
            Boolean isSelectedItem = object.ReferenceEquals(SelectedItem, item);

            base.OnOnlyOneItemInItemsSource(item);

            if (isSelectedItem)
            {
                // This overload routes through the sealed override to the TreeNodeItem overload.
                // With equal old and new items, that overload unsubscribes and then resubscribes,
                // leaving exactly one subscription.
                OnSelectedItemChanged(SelectedItem, SelectedItem);
            }
        }

        protected override void OnPreviousSelectedItemChanged(Object value)
        {
            // Throws InvalidCastException for a non-TreeNodeItem; a null selection gives a null
            // items source.
            TreeNodeItem treeNodeItem = (TreeNodeItem)value;

            base.ItemsSource = treeNodeItem;
        }

        [SuppressMessage("ReSharper", "OperatorIsCanBeUsed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("ReSharper", "ConstantConditionalAccessQualifier")]
        protected virtual void OnSelectedItemChanged(TreeNodeItem oldItem, TreeNodeItem newItem)
        {
            // Unsubscribing first means that a repeated notification for the same fallback item
            // leaves a single handler.
            FallbackTreeNodeItem oldFallbackItem = oldItem as FallbackTreeNodeItem;
            if (oldFallbackItem != null)
            {
                oldFallbackItem.CollectionChanged -= OnFallbackCollectionChanged;
            }

            FallbackTreeNodeItem newFallbackItem = newItem as FallbackTreeNodeItem;
            if (newFallbackItem != null)
            {
                newFallbackItem.CollectionChanged += OnFallbackCollectionChanged;
            }

            base.OnSelectedItemChanged(oldItem, newItem);
        }

        protected sealed override void OnSelectedItemChanged(IEvaluationItem oldValue, IEvaluationItem newValue)
        {
            // Both values must be TreeNodeItem or null, or the casts throw.
            OnSelectedItemChanged((TreeNodeItem)oldValue, (TreeNodeItem)newValue);
        }

        [SuppressMessage("ReSharper", "OperatorIsCanBeUsed")]
        protected override void Dispose(Boolean disposing)
        {
            // Detaches the handler so the selected fallback item no longer calls into this
            // evaluation after disposal.
            FallbackTreeNodeItem oldFallbackItem = SelectedItem as FallbackTreeNodeItem;
            if (oldFallbackItem != null)
            {
                oldFallbackItem.CollectionChanged -= OnFallbackCollectionChanged;
            }

            base.Dispose(disposing);
        }
    }
}
