/*
 * Wraps a non-generic sequence as an Iterator that hands out each source item after passing it
 * through the conversion delegate. The source enumerator is obtained lazily on the first
 * TryMoveNext, so nothing is enumerated before iteration starts. Cloning and resetting are refused
 * with NotSupportedException.
 */
using System;
using System.Collections;


namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Iterates a source sequence, converting each item through a delegate.
    /// </summary>
    internal class ConvertingIterator : Iterator
    {
        #region Private Fields

        private IEnumerator _SourceEnumerator;
        private IEnumerable _SourceEnumerable;
        private readonly Func<object, object> _ConvertDelegate;

        #endregion


        #region Construction

        public ConvertingIterator(IEnumerable sourceEnumerable, Func<object, object> convertDelegate)
        {
            _SourceEnumerable = sourceEnumerable;
            _ConvertDelegate = convertDelegate;
        }

        #endregion


        #region ICloneable Implementation

        protected override Iterator Clone()
        {
            throw new NotSupportedException();
        }

        #endregion


        #region Iterator Implementation

        protected override bool TryMoveNext(out object current)
        {
            // The first call creates the enumerator, and later calls keep advancing the same one.
            if (_SourceEnumerator == null)
            {
                _SourceEnumerator = _SourceEnumerable.GetEnumerator();
            }

            if (_SourceEnumerator.MoveNext())
            {
                // Each item is converted when it is reached, so a throwing delegate stops
                // iteration at that item.
                current = _ConvertDelegate(_SourceEnumerator.Current);

                return true;
            }
            else
            {
                current = default(object);

                return false;
            }
        }

        public override void Reset()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
