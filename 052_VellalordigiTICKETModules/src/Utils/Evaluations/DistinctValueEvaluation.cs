/*
 * Offers the distinct values of a DistinctValueCollection as the items of an evaluation, narrowed
 * by the ids that the parent's selected value matches. The collection is fixed at construction,
 * and its CollectionChanged event sets a flag that OnSetFilter checks to decide whether to raise
 * an items-source change. Selection changes move a MatchingIdsChanged subscription onto the
 * selected fallback value, and an auto-selection that changes nothing still raises a selection
 * change.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
	public class DistinctValueEvaluation : Evaluation<IDistinctValue>
	{
		/// <summary>
		/// Cleared just before Filter is assigned in OnSetFilter and set by the collection handler,
		/// so it shows whether that assignment changed the collection.
		/// </summary>
		private bool _CollectionChanged;
		private DistinctValueCollection _DistinctValues;
		private string _Name;
		/// <summary>
		/// Cleared before the base single-item handling and set by the OnSelectedItemChanged
		/// override, so it shows whether that handling raised a change.
		/// </summary>
		private bool _SelectedItemChanged;

		public override string Name
		{
			get { return this._Name; }
		}

		public override Type ItemType { get { return typeof(IDistinctValue); } }

		public override IEnumerable<IDistinctValue> ItemsSource
		{
			get
			{
				return base.ItemsSource;
			}
			set
			{
				// The source is set once in the constructor and can't be replaced.
				throw new NotSupportedException();
			}
		}

		public override bool IsValid
		{
			// Valid only when the parent is valid and an item is selected.
			get { return ParentIsValid && !Equals(SelectedItem, null); }
		}

		private bool _IncludeFallback;
		public bool IncludeFallback
		{
			get { return this._IncludeFallback; }
			private set { this._IncludeFallback = value; }
		}


		public DistinctValueEvaluation(string key, DistinctValueCollection distinctValues)
		{
			this._Name = key;
			// Read once here, so a fallback value set on the collection later doesn't change it.
			this.IncludeFallback = distinctValues.FallbackValue != null;
			// Assigned before the handler is attached, so this first filter change doesn't set
			// _CollectionChanged.
			distinctValues.Filter = new int[] { };
			this._DistinctValues = distinctValues;
			base.ItemsSource = distinctValues;
			distinctValues.CollectionChanged += OnDistinctValuesCollectionChanged;
		}


		private void OnDistinctValuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			_CollectionChanged = true;
		}


		protected override void OnOnlyOneItemInItemsSource(object value)
		{
			_SelectedItemChanged = false;
			base.OnOnlyOneItemInItemsSource(value);
			// If the single item was already selected, the base raises nothing, so an event with
			// the same old and new value is raised here so listeners still react.
			if (!_SelectedItemChanged)
			{
				OnSelectedItemChanged(SelectedItem, SelectedItem);
			}
		}


		protected override void OnSelectedItemChanged(object oldValue, object newValue)
		{
			_SelectedItemChanged = true;
			// Moves the subscription from the old fallback value to the new one, so only the
			// selected value's id changes are watched.
			if (oldValue is IFallbackDistinctValue)
				(oldValue as IFallbackDistinctValue).MatchingIdsChanged -= OnFallbackValueMatchingIdsChanged;
			if (newValue is IFallbackDistinctValue)
				(newValue as IFallbackDistinctValue).MatchingIdsChanged += OnFallbackValueMatchingIdsChanged;

			base.OnSelectedItemChanged(oldValue, newValue);
		}


		private void OnFallbackValueMatchingIdsChanged(object sender, EventArgs e)
		{
			// Calls the base version directly, skipping the override's resubscription and flag,
			// and passes the same item as old and new to signal that its ids changed.
			base.OnSelectedItemChanged(SelectedItem, SelectedItem);
		}


		protected virtual void OnSetFilter(IEnumerable<int> ids)
		{
			_CollectionChanged = false;
			_DistinctValues.Filter = ids;
			// Raised only if assigning Filter raised CollectionChanged during the assignment
			// itself.
			if (_CollectionChanged)
				OnItemsSourceChanged(_DistinctValues);
		}


		protected override void OnParentSelectedItemChanged(object value)
		{
			var distinctValue = (IDistinctValue)value;
			// No parent sets the Filter to null directly, without the change check; an invalid
			// parent or no selection gives an empty id list; otherwise the parent value's matching
			// ids are used.
			if (Parent == null)
				_DistinctValues.Filter = null;
			else if (!ParentIsValid || distinctValue == null)
				OnSetFilter(new int[0]);
			else
				OnSetFilter(distinctValue.MatchingIds);
		}
	}
}
