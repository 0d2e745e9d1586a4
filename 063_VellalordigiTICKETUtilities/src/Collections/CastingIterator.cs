/*
 * Adapts a sequence of TSource into an Iterator of TTarget, relying on the constraint that TSource
 * derives from TTarget so every element converts by a plain cast. A factory supplies the source
 * enumerator lazily, so each clone starts its own pass.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections {
    internal class CastingIterator<TSource, TTarget> : Iterator<TTarget> where TSource : TTarget {
        private readonly Func<IEnumerator<TSource>> _EnumeratorProvider;
        
        private System.Collections.Generic.IEnumerator<TSource> _SourceEnumerator;
        
        public CastingIterator(Func<IEnumerator<TSource>> enumeratorProvider) {
            this._EnumeratorProvider = enumeratorProvider;
        }
        
        protected override Iterator<TTarget> Clone() {
            // Only the factory is shared; the clone's enumerator field starts null, so it reads
            // from the beginning.
            return new CastingIterator<TSource, TTarget>(this._EnumeratorProvider);
        }
        
        protected override bool TryMoveNext(out TTarget current) {
            // The enumerator is created on the first move, not in the constructor; after Dispose
            // clears it, a further move would request a fresh one.
            if ((this._SourceEnumerator == null)) {
                this._SourceEnumerator = this._EnumeratorProvider();
            }
            bool moved;
            if (this._SourceEnumerator.MoveNext()) {
                current = ((TTarget)(this._SourceEnumerator.Current));
                moved = true;
            }
            else {
                current = default(TTarget);
                moved = false;
            }
            return moved;
        }
        
        protected override void Reset() {
            throw new System.NotSupportedException();
        }
        
        protected override void Dispose(bool disposing) {
            if ((this._SourceEnumerator != null)) {
                this._SourceEnumerator.Dispose();
                this._SourceEnumerator = null;
            }
        }
    }
}
