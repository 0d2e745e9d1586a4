/*
 * Lazily projects each element of a wrapped enumerator through a selector, one element per
 * TryMoveNext call, on top of the Iterator base. This iterator disposes the enumerator once and
 * then clears the field. Reset is passed on to that enumerator, and Clone refuses to make a copy.
 */
using Vellalor.digiTICKET.Utilities.Collections.Iterator;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Internal
{
    internal sealed class SelectIterator<TSource, TResult> : Iterator<TResult>
    {
        private IEnumerator<TSource> _Enumerator;
        private Func<TSource, TResult> _Selector;
        public SelectIterator(IEnumerator<TSource> enumerator, Func<TSource, TResult> selector)
        {
            this._Enumerator = enumerator;
            this._Selector = selector;
        }

        protected override Iterator<TResult> Clone()
        {
            throw new NotSupportedException();
        }

        protected override void Reset()
        {
            this._Enumerator.Reset();
        }

        /// <summary>
        /// When the source is exhausted this returns false and leaves current at default. The
        /// selector runs only for an element that was actually reached.
        /// </summary>
        protected override bool TryMoveNext(out TResult current)
        {
            bool flag = false;
            current = default(TResult);
            if (this._Enumerator.MoveNext())
            {
                current = this._Selector(this._Enumerator.Current);
                flag = true;
            }
            return flag;
        }

        protected override void Dispose(bool disposing)
        {
            if (this._Enumerator != null)
            {
                this._Enumerator.Dispose();
                this._Enumerator = null;
            }
            base.Dispose(disposing);
        }
    }
}
