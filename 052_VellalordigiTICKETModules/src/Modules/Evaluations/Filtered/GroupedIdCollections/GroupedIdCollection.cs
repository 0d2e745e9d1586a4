/*
 * Collects int ids under object keys: the first add for a key creates its list in _Groups and
 * records the key in _Keys, and later adds for that key append to the same list. Duplicate ids are
 * kept. Enumeration wraps each key's list in a Group that holds a reference to that list rather
 * than a copy. The dated overloads add first and then can only move LastModified forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections
{
	/// <summary>
	/// Ids grouped by key, enumerated in key order (by <see cref="Comparer"/> when one is given,
	/// else in the order first added); <see cref="Count"/> is the number of groups, and
	/// <see cref="LastModified"/> the latest date among the dated adds.
	/// </summary>
	public class GroupedIdCollection : IGroupedIdCollection
	{
		/// <summary>
		/// Records each key once, in the order its group was created; Count and unsorted
		/// enumeration read this list.
		/// </summary>
		private readonly List<object> _Keys = new List<object>();
		/// <summary>
		/// Finds groups by the key's own equality; every key in _Keys has exactly one entry here.
		/// </summary>
		private readonly Dictionary<object, List<int>> _Groups = new Dictionary<object, List<int>>();

		public GroupedIdCollection(IComparer comparer)
		{
			Comparer = comparer;
		}

		public GroupedIdCollection(DateTime lastModified, IComparer comparer)
			: this(comparer)
		{
			LastModified = lastModified;
		}

		public IComparer Comparer { get; private set; }

		public int Count
		{
			get { return _Keys.Count; }
		}

		public DateTime LastModified { get; private set; }

		public void Add(object key, int id, DateTime modifiedDate)
		{
			Add(key, id);
			SetLastModified(modifiedDate);
		}

		public void Add(object key, int id)
		{
			GetGroup(key).Add(id);
		}

		public void AddRange(object key, IEnumerable<int> ids, DateTime modifiedDate)
		{
			AddRange(key, ids);
			SetLastModified(modifiedDate);
		}

		public void AddRange(object key, IEnumerable<int> ids)
		{
			GetGroup(key).AddRange(ids);
		}

		public IEnumerator<IGrouping<object, int>> GetEnumerator()
		{
			IEnumerable<object> keys = _Keys;
			if (Comparer != null)
				keys = keys.OrderBy(x => x, Comparer<object>.Create(Comparer.Compare));
			return keys.Select(x => (IGrouping<object, int>)new Group(x, _Groups[x])).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private List<int> GetGroup(object key)
		{
			// A null key is rejected before the dictionary lookup, so neither _Keys nor _Groups
			// ever holds null.
			if (key == null)
				throw new ArgumentNullException("key");
			List<int> result;
			if (!_Groups.TryGetValue(key, out result))
			{
				_Groups.Add(key, result = new List<int>());
				_Keys.Add(key);
			}
			return result;
		}

		private void SetLastModified(DateTime value)
		{
			// An earlier date is ignored, so adds made out of date order still leave the latest
			// date.
			if (value > LastModified)
				LastModified = value;
		}

		private sealed class Group : IGrouping<object, int>
		{
			private readonly List<int> _Ids;

			public Group(object key, List<int> ids)
			{
				Key = key;
				_Ids = ids;
			}

			public object Key { get; private set; }

			public IEnumerator<int> GetEnumerator()
			{
				return _Ids.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
