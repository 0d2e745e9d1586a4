/*
 * Puts null before any value and treats two nulls as equal, otherwise defers to x.CompareTo(y);
 * when T is a value type the null checks never match.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>
	/// Orders values through their own IComparable&lt;T&gt;; null comes first.
	/// </summary>
	public sealed class ComparableComparer<T> : IComparer<T>, IComparer where T : IComparable<T>
	{
		public static readonly ComparableComparer<T> Default = new ComparableComparer<T>();

		public static IComparer DefaultNonGeneric { get { return Default; } }

		public int Compare(T x, T y)
		{
			if (x == null) return y == null ? 0 : -1;
			return y == null ? 1 : x.CompareTo(y);
		}

		int IComparer.Compare(object x, object y)
		{
			// Casting null to a value-type T throws rather than comparing.
			return Compare((T)x, (T)y);
		}
	}
}
