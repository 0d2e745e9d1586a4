/*
 * Wraps a comparison delegate as an IComparer<T>. The factories take a Func, a Comparison<T>, or a
 * key selector whose keys are compared with Comparer<TKey>.Default. Compare only invokes the
 * stored delegate.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	public class DynamicComparer<T> : IComparer<T>
	{
		private Func<T, T, int> _Comparison;

		private DynamicComparer(Func<T, T, int> comparison)
		{
			_Comparison = comparison;
		}

		private DynamicComparer()
		{ }

		public int Compare(T x, T y)
		{
			return _Comparison(x, y);
		}

		public static DynamicComparer<T> Create(Func<T, T, int> comparison)
		{
			return new DynamicComparer<T>(comparison);
		}

		public static DynamicComparer<T> Create(Comparison<T> comparison)
		{
			return new DynamicComparer<T>((x, y) => comparison(x, y));
		}

		public static DynamicComparer<T> Create<TKey>(Func<T, TKey> keySelector)
			where TKey : IComparable<TKey>
		{
			// The key selector runs twice per comparison, once for each argument.
			return new DynamicComparer<T>
				   {
					   _Comparison = (x, y) => Comparer<TKey>.Default.Compare(keySelector(x), keySelector(y))
				   };

		}
	}
}
