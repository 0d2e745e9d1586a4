/*
 * Presents a FilteredItemCollection as an evaluation step whose items are narrowed to the ids
 * matched by the previous step's selected item. The filter is written to the collection, and the
 * item list is refreshed only if the collection raised CollectionChanged while the filter was
 * applied. When the selected item is a fallback item, a change in its matching items re-raises the
 * selection change for the same item. Handlers on the collection and on the fallback item are
 * detached when the selection changes or the evaluation is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.EvaluationItems;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations
{
	public class FilteredItemEvaluation : Evaluation<IFilteredItem>
	{
		/// <summary>
		/// Set by the CollectionChanged handler; SetFilter clears it before applying a filter and
		/// reads it afterwards.
		/// </summary>
		private bool _CollectionChanged;
		private Type _EvaluationItemValueType;
		private string _Name;

		public override Type EvaluationItemValueType { get { return _EvaluationItemValueType; } }
		protected FilteredItemCollection FilteredItems { get { return (FilteredItemCollection)ItemsSource; } }
		public bool IncludeFallback { get { return FilteredItems.FallbackItem != null; } }
		/// <summary>
		/// Validity needs a selected item, and it also depends on every earlier step in the chain
		/// through Previous.IsValid.
		/// </summary>
		public override bool IsValid { get { return (Previous == null || Previous.IsValid) && !Equals(SelectedItem, null); } }
		public override IEnumerable<IFilteredItem> ItemsSource
		{
			get { return base.ItemsSource; }
			// The source is fixed at construction, where the base setter is called directly.
			set { throw new NotSupportedException(); }
		}
		public override string Name { get { return _Name; } }

		public FilteredItemEvaluation(Type evaluationItemValueType, [NotNull]FilteredItemCollection filteredItems)
		{
			if (filteredItems == null)
				throw new ArgumentNullException("filteredItems");
			_EvaluationItemValueType = evaluationItemValueType;
			// The filter starts empty; Initialize replaces it with null only for an evaluation
			// that has no Previous.
			filteredItems.Filter = Enumerable.Empty<int>();
			_Name = filteredItems.Name;
			base.ItemsSource = filteredItems;
		}

		protected override void Initialize()
		{
			if (Previous == null)
				SetFilter(null);
		}

		private void OnFallbackValueMatchingIdsChanged(object sender, EventArgs e)
		{
			try
			{
				// fallback filter ids is changed - refresh list
				base.OnSelectedItemChanged(SelectedItem, SelectedItem);
			}
			catch (Exception ex)
			{
				Utilities.ExceptionHandler.Handle(ex);
			}
		}

		private void OnFilteredItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			_CollectionChanged = true;
		}

		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			var oldNotifyCollectionChanged = oldValue as INotifyCollectionChanged;
			if (oldNotifyCollectionChanged != null)
				oldNotifyCollectionChanged.CollectionChanged -= OnFilteredItemsCollectionChanged;
			var notifyCollectionChanged = newValue as INotifyCollectionChanged;
			if (notifyCollectionChanged != null)
				notifyCollectionChanged.CollectionChanged += OnFilteredItemsCollectionChanged;
		}

		protected override void OnOnlyOneItemInItemsSource(IEvaluationItem item)
		{
			// This is read before the base call so the change can be re-raised for an item that
			// was already selected.
			var selected = Equals(SelectedItem, item);
			base.OnOnlyOneItemInItemsSource(item);
			if (selected)
				OnSelectedItemChanged(SelectedItem, SelectedItem);
		}

		protected override void OnPreviousSelectedItemChanged(object value)
		{
			var filteredItem = (IFilteredItem)value;
			// Without a valid previous step or a selected item, the filter is an empty id set, not
			// the previous item's MatchingIds.
			if (Previous.IsValid && filteredItem != null)
				SetFilter(filteredItem.MatchingIds);
			else
				SetFilter(Enumerable.Empty<int>());
		}

		protected virtual void OnSelectedItemChanged(IFilteredItem oldItem, IFilteredItem newItem)
		{
			// The fallback handler moves from the old item to the new one before the base
			// notification runs.
			var fallbackItem = oldItem as IFallbackFilteredItem;
			if (fallbackItem != null)
				fallbackItem.MatchingItemsChanged -= OnFallbackValueMatchingIdsChanged;
			fallbackItem = newItem as IFallbackFilteredItem;
			if (fallbackItem != null)
				fallbackItem.MatchingItemsChanged += OnFallbackValueMatchingIdsChanged;
			base.OnSelectedItemChanged(oldItem, newItem);
		}

		/// <summary>
		/// This is sealed so subclasses override the typed IFilteredItem overload instead.
		/// </summary>
		protected sealed override void OnSelectedItemChanged(IEvaluationItem oldValue, IEvaluationItem newValue)
		{
			OnSelectedItemChanged((IFilteredItem)oldValue, (IFilteredItem)newValue);
		}

		protected virtual void OnSetFilter(IEnumerable<int> ids)
		{
			FilteredItems.Filter = ids;
		}

		private void SetFilter(IEnumerable<int> ids)
		{
			_CollectionChanged = false;
			OnSetFilter(ids);
			// If assigning the filter left the collection unchanged, no refresh is made.
			if (_CollectionChanged)
				RefreshItemsSource(FilteredItems);
		}

		protected override void Dispose(bool disposing)
		{
			// Both handlers are removed so that the selected item and the source collection stop
			// calling into a disposed evaluation.
			var fallbackItem = SelectedItem as IFallbackFilteredItem;
			if (fallbackItem != null)
				fallbackItem.MatchingItemsChanged -= OnFallbackValueMatchingIdsChanged;
			var filteredItemCollection = ItemsSource as INotifyCollectionChanged;
			if (filteredItemCollection != null)
				filteredItemCollection.CollectionChanged -= OnFilteredItemsCollectionChanged;
			base.Dispose(disposing);
		}
	}
}
