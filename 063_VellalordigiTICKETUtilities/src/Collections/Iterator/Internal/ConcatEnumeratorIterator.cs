/*
 * Yields the items of several enumerators one after another, taking them in array order and
 * disposing each as soon as it runs out, while the base Iterator handles threading, locking and
 * state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator.Internal {
	internal sealed class ConcatEnumeratorIterator<T> : Iterator<T> {
		private int _CurrentIndex = -1;
		private IEnumerator<T> _CurrentEnumerator;
		private IEnumerator<T>[] _Enumerators;

		public ConcatEnumeratorIterator(IEnumerable<IEnumerator<T>> enumerators) : this(enumerators.ToArray()) { }
		public ConcatEnumeratorIterator(params IEnumerator<T>[] enumerators) {
			_Enumerators = enumerators;
		}

		/// <summary>
		/// The clone gets the same array, and so the same enumerator instances rather than fresh
		/// ones.
		/// </summary>
		protected override Iterator<T> Clone() {
			return new ConcatEnumeratorIterator<T>(_Enumerators);
		}

		protected override void Reset() {
			DisposeCurrent();
			_CurrentIndex = -1;
		}

		protected override bool TryMoveNext(out T current) {
			// Skips exhausted or empty enumerators: with a holding one item and b empty, the first
			// call moves to a and yields its item; the next finds a done, disposes it, moves to b,
			// finds it empty, disposes it and breaks with no current enumerator, so false is
			// returned.
			while (_CurrentEnumerator == null || _CurrentEnumerator.MoveNext() == false) {
				DisposeCurrent();

				if (++_CurrentIndex < _Enumerators.Length) {
					_CurrentEnumerator = _Enumerators[_CurrentIndex];
				}
				else {
					break;
				}
			}

			bool hasMore;
			if (_CurrentEnumerator != null) {
				current = _CurrentEnumerator.Current;
				hasMore = true;
			}
			else {
				current = default(T);
				hasMore = false;
			}

			return hasMore;
		}

		protected override void Dispose(bool disposing) {
			DisposeCurrent();

			base.Dispose(disposing);
		}

		private void DisposeCurrent() {
			if (_CurrentEnumerator != null) {
				_CurrentEnumerator.Dispose();
				_CurrentEnumerator = null;
			}
		}
	}
}
