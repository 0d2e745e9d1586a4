/*
 * Turns a sequence of disposable source objects into a one-pass sequence of converted values. The
 * conversion runs lazily, once per position. The single enumerator is created in the constructor,
 * which also calls the source sequence's GetEnumerator. Each source is held only while it is the
 * current item and is cleaned up when the enumerator moves on. The last source is released when
 * the enumerator is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Usb
{
    /// <summary>
    /// Base class for enumerables used in retrieving HID devices.
    /// </summary>
    internal class ConvertedDevicesEnumerable<TSource, TTarget> : IEnumerable<TTarget>
        where TSource : IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds the only enumerator this object hands out; it is set to null once given away.
        /// </summary>
        private IEnumerator<TTarget> _Enumerator;
        #endregion

        #region Construction

        /// <summary>
        /// Base HID device enumerable constructor.
        /// </summary>
        /// <param name="sourceDevices">Collection of disposable native HID device objects to transform into HID device interfaces</param>
        /// <param name="conversionDelegate">Delegate function that transforms source disposable native HID device objects into device interfaces</param>
        public ConvertedDevicesEnumerable(IEnumerable<TSource> sourceDevices, Func<TSource, TTarget> conversionDelegate)
        {
            // Creating the enumerator here starts enumerating the source sequence immediately, not
            // on the first GetEnumerator call.
            _Enumerator = new ConvertedDevicesEnumerator(sourceDevices, conversionDelegate);
        }

        #endregion

        #region IEnumerable<TTarget> Implementation

        /// <summary>
        ///  Returns an System.Collections.IEnumerator enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///  An System.Collections.IEnumerator object that can be used to iterate through
        ///  the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// Enumerator for retrieving HID device USB information
        /// </returns>
        public IEnumerator<TTarget> GetEnumerator()
        {
            // The sequence can be enumerated only once: a second GetEnumerator call, including one
            // through the non-generic interface, throws InvalidOperationException.
            if (_Enumerator == null)
                throw new InvalidOperationException();

            var result = _Enumerator;
            _Enumerator = null;
            return result;
        }

        #endregion

        #region Nested Types

        private class ConvertedDevicesEnumerator : IEnumerator<TTarget>
        {
            private Func<TSource, TTarget> _ConversionDelegate;

            private TTarget _Current;

            /// <summary>
            /// Caches the conversion, so reading Current several times at one position calls the
            /// delegate once.
            /// </summary>
            private bool _CurrentKnown;

            private TSource _Source;

            private IEnumerator<TSource> _SourceDevicesEnumerator;

            private TSource Source
            {
                get
                {
                    return _Source;
                }
                set
                {
                    // Only a real change of source runs cleanup and invalidates Current. Assigning
                    // the same object again does nothing.
                    if (!Equals(_Source, value))
                    {
                        var oldValue = _Source;
                        _Source = value;
                        OnSourceChanged(oldValue, value);
                    }
                }
            }

            public ConvertedDevicesEnumerator(IEnumerable<TSource> sourceDevices, Func<TSource, TTarget> conversionDelegate)
            {
                _ConversionDelegate = conversionDelegate;
                _SourceDevicesEnumerator = sourceDevices.GetEnumerator();
            }

            #region IDisposable Implementation

            public void Dispose()
            {
                if (_SourceDevicesEnumerator != null)
                {
                    // Clearing Source runs OnSourceChanged, which cleans up the last item.
                    // MoveNext does not do this when it reaches the end of the sequence.
                    Source = default(TSource);
                    _SourceDevicesEnumerator.Dispose();
                    _SourceDevicesEnumerator = null;
                }
                _ConversionDelegate = null;
            }

            #endregion

            #region IEnumerator Implementation

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // After Dispose, the source enumerator is null, so further MoveNext calls throw
                // ObjectDisposedException. A second Dispose skips this block.
                if (_SourceDevicesEnumerator == null)
                    throw new ObjectDisposedException(GetType().Name);

                bool success = false;
                // When the source sequence is exhausted, Source keeps the last item and Current
                // still returns its converted value.
                if (_SourceDevicesEnumerator.MoveNext())
                {
                    Source = _SourceDevicesEnumerator.Current;
                    success = true;
                }
                return success;
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            #endregion

            #region IEnumerator<TTarget> Implementation

            public TTarget Current
            {
                get
                {
                    // Before the first MoveNext, Source is the default, so Current returns
                    // default(TTarget) without calling the delegate.
                    if (!_CurrentKnown)
                    {
                        if (!Equals(Source, default(TSource)))
                            _Current = _ConversionDelegate(Source);
                        _CurrentKnown = true;
                    }

                    return _Current;
                }
            }
            #endregion

            #region Event Handling

            #region Infrastructure

            /// <summary>
            /// Called from the Source setter on every change: it cleans up the previous source and
            /// resets the cached Current for the new one.
            /// </summary>
            private void OnSourceChanged(TSource oldValue, TSource newValue)
            {
                // Perform cleanup
                if (!Equals(oldValue, default(TTarget)))
                {
                    oldValue.Dispose();
                }

                // Make sure that Current gets invalidated.
                _Current = default(TTarget);
                // When the new source equals the default, Current is marked known so it returns
                // the default without running the conversion.
                _CurrentKnown = Equals(newValue, default(TTarget));
            }
            #endregion

            #endregion
        }

        #endregion
    }
}
