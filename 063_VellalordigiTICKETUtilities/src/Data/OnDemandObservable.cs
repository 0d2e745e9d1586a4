using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Data
{
	/// <summary>
	/// A sequence filled from its source function the first time it is read, then kept.
	/// </summary>
	public class OnDemandObservable<T> : IEnumerable<T>
	{
		private readonly Lazy<List<T>> _Items;

		public OnDemandObservable(Func<IEnumerable<T>> getItems)
		{
			if (getItems == null)
				throw new ArgumentNullException("getItems");
			_Items = new Lazy<List<T>>(() => (getItems() ?? Enumerable.Empty<T>()).ToList());
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _Items.Value.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
