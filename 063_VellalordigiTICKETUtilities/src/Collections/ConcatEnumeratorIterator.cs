/*
 * Yields the items of several enumerators one after another as one sequence. TryMoveNext keeps an
 * index into the array, moves on whenever the current enumerator runs dry, and disposes each
 * enumerator it leaves. Dispose and Reset release whichever enumerator is still open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    internal sealed class ConcatEnumeratorIterator<T> : Iterator<T>
    {
        public ConcatEnumeratorIterator(IEnumerable<IEnumerator<T>> enumerators) : this(enumerators.ToArray()) { }
        public ConcatEnumeratorIterator(params IEnumerator<T>[] enumerators) { _Enumerators = enumerators; }
        private IEnumerator<T>[] _Enumerators;
        private IEnumerator<T> _CurrentEnumerator;
        /// <summary>
        /// -1 means no enumerator has been taken yet; the pre-increment in TryMoveNext turns it
        /// into 0 for the first one.
        /// </summary>
        private int _CurrentIndex = -1;

        protected override void Dispose(bool disposing) { DisposeCurrent(); }
        private void DisposeCurrent()
        {
            if (_CurrentEnumerator != null)
            {
                _CurrentEnumerator.Dispose();
                _CurrentEnumerator = null;
            }
        }
        
        protected override void Reset()
        {
            DisposeCurrent();
            _CurrentIndex = -1;
        }

        protected override Iterator<T> Clone() { return new ConcatEnumeratorIterator<T>(_Enumerators); }

        protected override bool TryMoveNext(out T current)
        {
            // Loops rather than stepping once so that empty enumerators are skipped. With three
            // enumerators where the second is empty, finishing the first moves to the second,
            // whose first MoveNext fails, and the loop goes straight on to the third.
            while ((_CurrentEnumerator == null) || !_CurrentEnumerator.MoveNext())
            {
                DisposeCurrent();
                if (++_CurrentIndex < _Enumerators.Length)
                    _CurrentEnumerator = _Enumerators[_CurrentIndex];
                else
                    break;
            }

            // The loop leaves with a non-null enumerator only after a successful MoveNext. When
            // the array is used up, DisposeCurrent has already set it to null, so null here means
            // the end; an empty array reaches this point at once.
            if (_CurrentEnumerator != null)
            {
                current = _CurrentEnumerator.Current;
                return true;
            }
            else
            {
                current = default(T);
                return false;
            }
        }
    }
}
