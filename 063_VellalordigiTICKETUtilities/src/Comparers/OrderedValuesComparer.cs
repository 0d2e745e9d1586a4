using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>
	/// Orders values by their position in a given list; values not in the list come after it, in
	/// their default order.
	/// </summary>
	public class OrderedValuesComparer<T> : IComparer<T>
	{
		private readonly IList<T> _Values;

		public OrderedValuesComparer(IList<T> values)
		{
			_Values = values;
		}

		public int Compare(T x, T y)
		{
			var xIndex = _Values.IndexOf(x);
			var yIndex = _Values.IndexOf(y);
			if (xIndex < 0 && yIndex < 0)
				return Comparer<T>.Default.Compare(x, y);
			if (xIndex < 0) return 1;
			if (yIndex < 0) return -1;
			return xIndex.CompareTo(yIndex);
		}
	}
}
