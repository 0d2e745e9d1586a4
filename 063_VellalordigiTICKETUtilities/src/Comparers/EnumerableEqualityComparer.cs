using System;

using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>
	/// Represents an IEnumerable comparer that will compare equality between IEnumerable objects.
	/// Uncertain as to the viability of this comparer for deeply evaluating each element of each IEnumerable.
	/// Code source: http://stackoverflow.com/questions/4524692/testing-equality-is-there-a-simpler-way-with-ienumerable
	/// </summary>
	public class EnumerableEqualityComparer : EqualityComparer<IEnumerable>
	{
		private IEqualityComparer _ElementComparer;

		/// <summary>
		/// Shared instance compares elements with ObjectEqualityComparer, so callers needing
		/// another element rule must construct their own.
		/// </summary>
		public static readonly EqualityComparer<IEnumerable> Default = new EnumerableEqualityComparer();

		public EnumerableEqualityComparer(IEqualityComparer elementComparer)
		{
			_ElementComparer = elementComparer;
		}

		public EnumerableEqualityComparer()
			: this(new ObjectEqualityComparer())
		{ }

		/// <summary>
		/// Two sequences are equal when they have the same length and each pair of elements at the
		/// same position is equal; order matters, so {1,2} and {2,1} differ.
		/// </summary>
		public override bool Equals(IEnumerable x, IEnumerable y)
		{
			if (x == null && y == null)
			{
				return true;
			}
			else if (x == null || y == null)
			{
				return false;
			}

			// The same instance is equal to itself without walking it, which also avoids
			// enumerating a one-shot sequence twice.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			bool result;
			bool done = false;

			// The non-generic enumerators are not disposed here, unlike the generic comparer
			// below.
			var enumeratorX = x.GetEnumerator();
			var enumeratorY = y.GetEnumerator();

			result = true;

			while (!done)
			{
				// Both enumerators advance together so that a length mismatch shows up on the
				// first step where only one of them has an element.
				bool hasNextX = enumeratorX.MoveNext();
				bool hasNextY = enumeratorY.MoveNext();

				if (hasNextX)
				{
					if (!hasNextY)
					{
						result = false;
						done = true;
					}
					else if (!_ElementComparer.Equals(enumeratorX.Current, enumeratorY.Current))
					{
						result = false;
						done = true;
					}
				}
				else
				{
					// X is exhausted, so the result is equal only if Y ended at the same step; Y
					// still having an element means Y is longer.
					result = !hasNextY;
					done = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Hash combines the element hashes in order, so two equal sequences that are different
		/// instances hash alike.
		/// </summary>
		public override int GetHashCode(IEnumerable obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			int hash = 17;
			foreach (object item in obj)
			{
				hash = unchecked(hash * 31 + (item == null ? 0 : _ElementComparer.GetHashCode(item)));
			}
			return hash;
		}
	}

	/// <summary>
	/// Represents an IEnumerable comparer that will compare equality between strongly-typed IEnumerable objects.
	/// Uncertain as to the viability of this comparer for deeply evaluating each element of each IEnumerable.
	/// Code source: http://stackoverflow.com/questions/4524692/testing-equality-is-there-a-simpler-way-with-ienumerable
	/// </summary>
	/// <typeparam name="T">The type of element within the enumerable</typeparam>
	public class EnumerableEqualityComparer<T> : EqualityComparer<IEnumerable<T>>
    {
        private IEqualityComparer<T> _ElementComparer;

        public EnumerableEqualityComparer(IEqualityComparer<T> elementComparer)
        {
            _ElementComparer = elementComparer;
        }

        public EnumerableEqualityComparer()
            : this(EqualityComparer<T>.Default)
        { }

		/// <summary>
		/// Same rules as the non-generic comparer: equal length and positionally equal elements,
		/// with null equal only to null.
		/// </summary>
		public override bool Equals(IEnumerable<T> x, IEnumerable<T> y)
		{
			if (x == null && y == null)
			{
				return true;
			}
			else if (x == null || y == null)
			{
				return false;
			}

			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			bool result;
			bool done = false;

			// Generic enumerators are disposable, so both are released even when the loop stops
			// early on a mismatch.
			using (var enumerator1 = x.GetEnumerator())
			using (var enumerator2 = y.GetEnumerator())
			{
				result = true;

				while (!done)
				{
					bool hasNext1 = enumerator1.MoveNext();
					bool hasNext2 = enumerator2.MoveNext();

					if (hasNext1)
					{
						if (!hasNext2)
						{
							result = false;
							done = true;
						}
						else if (!_ElementComparer.Equals(enumerator1.Current, enumerator2.Current))
						{
							result = false;
							done = true;
						}
					}
					else
					{
						// Reached when x has ended; a remaining element in y means y is longer, so
						// the sequences differ.
						result = !hasNext2;
						done = true;
					}
				}
			}

			return result;
		}

		public override int GetHashCode(IEnumerable<T> obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return HashCodeHelper.GetHashCode(obj, _ElementComparer);
		}
	}
}
