/*
 * Exposes a sequence of TSource as an Iterator<TTarget>, casting each element to TTarget. The
 * source enumerator comes from a factory and is created on the first move, so every clone starts
 * its own enumeration. Reset is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator.Internal
{
	internal class CastingIterator<TSource, TTarget> : Iterator<TTarget> where TSource : TTarget
	{
		private readonly Func<IEnumerator<TSource>> _EnumeratorProvider;

		private IEnumerator<TSource> _SourceEnumerator;

		public CastingIterator(Func<IEnumerator<TSource>> enumeratorProvider)
		{
			_EnumeratorProvider = enumeratorProvider;
		}

		protected override Iterator<TTarget> Clone()
		{
			// The clone shares only the factory, so it gets a fresh source enumerator on its first
			// TryMoveNext.
			return new CastingIterator<TSource, TTarget>(_EnumeratorProvider);
		}

		protected override void Reset()
		{
			throw new NotSupportedException();
		}

		protected override bool TryMoveNext(out TTarget current)
		{
			if (_SourceEnumerator == null)
				_SourceEnumerator = _EnumeratorProvider();

			if (_SourceEnumerator.MoveNext())
			{
				// The constraint TSource : TTarget makes this a widening cast, so it cannot fail.
				current = (TTarget)_SourceEnumerator.Current;
				return true;
			}

			current = default(TTarget);
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (_SourceEnumerator != null)
			{
				_SourceEnumerator.Dispose();
				_SourceEnumerator = null;
			}

			base.Dispose(disposing);
		}
	}
}
