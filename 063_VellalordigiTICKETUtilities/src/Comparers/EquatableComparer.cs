/*
 * Equality comparer for IEquatable types, available only as the shared Default instance because
 * the constructor is private; the non-generic interface casts both arguments to T and reuses the
 * generic comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	public class EquatableComparer<T> : IEqualityComparer<T>, IEqualityComparer
		where T : IEquatable<T>
	{
		bool IEqualityComparer.Equals(object x, object y)
		{ return (Equals((T)x, (T)y)); }

		int IEqualityComparer.GetHashCode(object obj)
		{ return (obj.GetHashCode()); }

		public static EquatableComparer<T> Default
		{ get { return (_Default); } }
		private static EquatableComparer<T> _Default = new EquatableComparer<T>();


		private EquatableComparer()
		{ }

		public bool Equals(T x, T y)
		{
			bool equal;
			// Two nulls or the same reference are equal; otherwise a null x is unequal, so
			// x.Equals only runs on a non-null x.
			if ((x == null) && (y == null) ||
				ReferenceEquals(x, y))
			{ equal = true; }
			else if (x == null)
			{ equal = false; }
			else
			{ equal = x.Equals(y); }
			return (equal);
		}

		public int GetHashCode(T obj)
		{ return (obj.GetHashCode()); }
	}
}
