/*
 * Wraps a non-generic IEnumerator as an Iterator<TResult>, casting each element as it is read. It
 * is single-pass: Clone and Reset both throw NotSupportedException.
 */
using System;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator.Internal
{
	internal sealed class CastingIterator<TResult> : Iterator<TResult>
	{
		private IEnumerator _Enumerator;

		public CastingIterator(IEnumerator enumerator)
		{
			_Enumerator = enumerator;
		}

		protected override Iterator<TResult> Clone()
		{
			throw new NotSupportedException();
		}

		protected override void Reset()
		{
			throw new NotSupportedException();
		}

		protected override bool TryMoveNext(out TResult current)
		{
			bool rv = false;
			current = default(TResult);

			if (_Enumerator.MoveNext())
			{
				// An element that is not a TResult makes this cast throw InvalidCastException.
				current = (TResult)_Enumerator.Current;
				rv = true;
			}

			return rv;
		}

		protected override void Dispose(bool disposing)
		{
			if (_Enumerator != null)
			{
				Disposable.TryDispose(_Enumerator);
				// Clearing the field makes a repeated Dispose call skip disposal.
				_Enumerator = null;
			}

			base.Dispose(disposing);
		}
	}
}
