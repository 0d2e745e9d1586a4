/*
 * Filters a source enumerator on demand, handing the predicate each element together with its
 * zero-based source position.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Collections.Iterator;

namespace Vellalor.digiTICKET.Utilities.Collections.Internal
{
	// An iterator that lazily yields the elements of a source enumerator
	// that match a predicate receiving the element and its position.
	internal sealed class WhereIndexedIterator<TSource> : Iterator<TSource>
	{

		private IEnumerator<TSource> _Enumerator;
		private Func<TSource, int, bool> _Predicate;
		/// <summary>
		/// Counts every examined element, including rejected ones, and starts at -1 so the first
		/// element gets 0. For a source [a, b, c], the predicate sees 0, 1 and 2 whichever elements
		/// match.
		/// </summary>
		private int _Index = -1;

		public WhereIndexedIterator(IEnumerator<TSource> enumerator, Func<TSource, int, bool> predicate)
		{
			_Enumerator = enumerator;
			_Predicate = predicate;
		}

		protected override Iterator<TSource> Clone()
		{
			throw new NotSupportedException();
		}

		protected override void Reset()
		{
			_Index = -1;
			_Enumerator.Reset();
		}

		/// <summary>
		/// Advances the source until the predicate accepts an element. Returns false with
		/// default(TSource) once the source runs out.
		/// </summary>
		protected override bool TryMoveNext(out TSource current)
		{
			bool found = false;
			current = default(TSource);

			while (!found && _Enumerator.MoveNext())
			{
				if (_Predicate(_Enumerator.Current, _Index = _Index + 1))
				{
					current = _Enumerator.Current;
					found = true;
				}
			}
			return found;
		}

		protected override void Dispose(bool disposing)
		{
			// Nulling the field makes a second Dispose skip the enumerator.
			if (_Enumerator != null)
			{
				_Enumerator.Dispose();
				_Enumerator = null;
			}

			base.Dispose(disposing);
		}
	}
}
