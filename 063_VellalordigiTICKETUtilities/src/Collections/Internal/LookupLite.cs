using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections.Internal
{
#if !SILVERLIGHT
    [Serializable]
#endif
	internal class LookupLite<TKey, TElement> : ILookup<TKey, TElement>
	{
		private readonly IDictionary<TKey, Grouping<TKey, TElement>> _GroupingDictionary;
		
		public LookupLite(IDictionary<TKey, Grouping<TKey, TElement>> groupingDictionary)
		{
			_GroupingDictionary = groupingDictionary;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
		{
			return _GroupingDictionary.Values.Cast<IGrouping<TKey, TElement>>().GetEnumerator();
		}

		public int Count
		{
			get { return _GroupingDictionary.Count; }
		}

		public IEnumerable<TElement> this[TKey key]
		{
			get
			{
				Grouping<TKey, TElement> grouping;
				return _GroupingDictionary.TryGetValue(key, out grouping) ? (IEnumerable<TElement>)grouping : Enumerable.Empty<TElement>();
			}
		}

		public bool Contains(TKey key)
		{
			return _GroupingDictionary.ContainsKey(key);
		}
	}
}
