using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered
{
	/// <summary>
	/// The items of one lookup step, one per key of a grouped id collection, each matching the ids
	/// grouped under its key. Setting <see cref="Filter"/> (the ids the previous step's selection
	/// matched) keeps only the items that match one of them; <c>null</c> keeps them all.
	/// </summary>
	public class FilteredItemCollection : IEnumerable<IFilteredItem>, INotifyCollectionChanged
	{
		private readonly IFilteredItem[] _Items;
		private IEnumerable<int> _Filter;
		private IFilteredItem[] _Visible;

		public FilteredItemCollection(string name, [NotNull] IGroupedIdCollection groupedIds, bool includeFallback)
		{
			if (groupedIds == null)
				throw new ArgumentNullException("groupedIds");
			Name = name;
			IEnumerable<IGrouping<object, int>> groups = groupedIds;
			if (groupedIds.Comparer != null)
				groups = groups.OrderBy(x => x.Key, new ComparerAdapter(groupedIds.Comparer));
			_Items = groups.Select(x => (IFilteredItem)new FilteredItem(x.Key, x.ToArray())).ToArray();
			if (includeFallback)
				FallbackItem = new FallbackFilteredItem(_Items.SelectMany(x => x.MatchingIds).Distinct().ToArray());
			_Visible = GetVisible();
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public IFallbackFilteredItem FallbackItem { get; private set; }

		public IEnumerable<int> Filter
		{
			get { return _Filter; }
			set
			{
				_Filter = value == null ? null : value.ToArray();
				foreach (var item in _Items)
					item.Filter = _Filter;
				if (FallbackItem != null)
					FallbackItem.Filter = _Filter;
				var visible = GetVisible();
				if (!visible.SequenceEqual(_Visible))
				{
					_Visible = visible;
					var handler = CollectionChanged;
					if (handler != null)
						handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		public string Name { get; private set; }

		private IFilteredItem[] GetVisible()
		{
			var items = _Items.Where(x => x.MatchingIds.Any());
			if (FallbackItem != null)
				items = items.Concat(new[] { FallbackItem });
			return items.ToArray();
		}

		public IEnumerator<IFilteredItem> GetEnumerator()
		{
			return ((IEnumerable<IFilteredItem>)_Visible).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private sealed class ComparerAdapter : IComparer<object>
		{
			private readonly IComparer _Comparer;

			public ComparerAdapter(IComparer comparer)
			{
				_Comparer = comparer;
			}

			public int Compare(object x, object y)
			{
				return _Comparer.Compare(x, y);
			}
		}

		/// <summary>
		/// One key of the lookup step and the ids under it that the filter lets through.
		/// </summary>
		private class FilteredItem : IFilteredItem
		{
			private readonly int[] _Ids;

			public FilteredItem(object value, int[] ids)
			{
				Value = value;
				_Ids = ids;
			}

			public IEnumerable<int> Filter { get; set; }

			public virtual IEnumerable<int> MatchingIds
			{
				get { return Filter == null ? _Ids : _Ids.Intersect(Filter); }
			}

			public object Value { get; private set; }

			public override string ToString()
			{
				return Convert.ToString(Value);
			}
		}

		/// <summary>
		/// The "other" item: it matches every id under the filter, or the ids of the items set by
		/// <see cref="SetMatchingItems"/>.
		/// </summary>
		private sealed class FallbackFilteredItem : FilteredItem, IFallbackFilteredItem
		{
			private int[] _MatchingItemIds;

			public FallbackFilteredItem(int[] ids)
				: base(null, ids)
			{
			}

			public event EventHandler MatchingItemsChanged;

			public override IEnumerable<int> MatchingIds
			{
				get { return _MatchingItemIds == null ? base.MatchingIds : (Filter == null ? _MatchingItemIds : _MatchingItemIds.Intersect(Filter)); }
			}

			public void SetMatchingItems(IEnumerable<IEvaluationItem> values)
			{
				_MatchingItemIds = values == null ? null : values.OfType<IFilteredItem>().SelectMany(x => x.MatchingIds).Distinct().ToArray();
				var handler = MatchingItemsChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}
	}
}
