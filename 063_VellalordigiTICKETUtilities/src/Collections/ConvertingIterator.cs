/*
 * Enumerates an IEnumerable<TSource> and yields each item converted to TTarget by the delegate.
 * The source enumerator is created on the first TryMoveNext, and Dispose disposes and drops it.
 * Clone and Reset throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Collections.Iterator;


namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Iterates a source sequence, converting each item through a delegate.
    /// </summary>
    internal class ConvertingIterator<TSource, TTarget> : Iterator<TTarget>
    {
        #region Private Fields

        private IEnumerator<TSource> _SourceEnumerator;
        private IEnumerable<TSource> _SourceEnumerable;
        private readonly Func<TSource, TTarget> _ConvertDelegate;

        #endregion


        #region Construction

        public ConvertingIterator(IEnumerable<TSource> sourceEnumerable, Func<TSource, TTarget> convertDelegate)
        {
            _SourceEnumerable = sourceEnumerable;
            _ConvertDelegate = convertDelegate;
        }

        #endregion


        #region ICloneable<T> Implementation

        protected override Iterator<TTarget> Clone()
        {
            throw new NotSupportedException();
        }

        #endregion


        #region Iterator<T> Implementation

        protected override bool TryMoveNext(out TTarget current)
        {
            // The source is not touched until the first move. If it is empty, that first move
            // simply returns false.
            if (_SourceEnumerator == null)
            {
                _SourceEnumerator = _SourceEnumerable.GetEnumerator();
            }

            if (_SourceEnumerator.MoveNext())
            {
                TSource sourceCurrent = _SourceEnumerator.Current;
                current = _ConvertDelegate(sourceCurrent);

                return true;
            }
            else
            {
                // At the end, current is default(TTarget), for example null for reference types or
                // 0 for int.
                current = default(TTarget);

                return false;
            }
        }

        protected override void Reset()
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (_SourceEnumerator != null)
            {
                _SourceEnumerator.Dispose();
                // Clearing the field lets a repeated Dispose skip the enumerator.
                _SourceEnumerator = null;
            }
        }

        #endregion
    }
}
