/*
 * Yields only the elements of a non-generic enumerator that are instances of TResult, in source
 * order, skipping all others. TryMoveNext pulls from the wrapped enumerator until it finds a match
 * or runs out. Cloning and resetting throw NotSupportedException, so each instance is a single
 * forward pass. Dispose releases the wrapped enumerator.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator.Internal
{
    internal sealed class OfTypeIterator<TResult> : Iterator<TResult>
    {
        #region Constructor

        public OfTypeIterator(System.Collections.IEnumerator enumerator)
        {
            _Enumerator = enumerator;
        }

        #endregion

        #region Iterator Methods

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
            var hasMove = false;
            current = default(TResult);

            // Non-matching elements are skipped, and null never passes the is test; e.g. source
            // {1, "a", null, 2} with TResult int yields 1, then 2, then false.
            while (!hasMove && _Enumerator.MoveNext())
            {
                if (_Enumerator.Current is TResult)
                {
                    current = (TResult)_Enumerator.Current;
                    hasMove = true;
                }
            }

            return hasMove;
        }
        protected override void Dispose(bool disposing)
        {
            // Clearing the field after the first call makes later Dispose calls skip the
            // enumerator.
            if (_Enumerator != null)
            {
                Disposable.TryDispose(_Enumerator);
                _Enumerator = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Fields

        private IEnumerator _Enumerator;

        #endregion
    }
}
