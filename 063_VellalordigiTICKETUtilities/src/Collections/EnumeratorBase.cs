/// <summary>
/// Defines the <see cref="EnumeratorBase{T}" />.
/// </summary>
namespace Vellalor.digiTICKET.Utilities.Collections
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    #endregion

    /// <summary>
    /// Defines the <see cref="EnumeratorBase{T}" />.
    /// </summary>
    /// <typeparam name="T">.</typeparam>
    /// <seealso cref="Disposable" />
    /// <seealso cref="IEnumerator{T}" />
    public abstract class EnumeratorBase<T> : Disposable, IEnumerator<T>
    {
        #region Fields

        /// <summary>
        /// Defines the _Current.
        /// </summary>
        private T _Current;

        /// <summary>
        /// Defines the Lock.
        /// </summary>
        private int _Lock;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumeratorBase{T}"/> class.
        /// </summary>
        protected EnumeratorBase()
        {
            State = EnumeratorState.BeforeBegin;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the State.
        /// </summary>
        protected EnumeratorState State { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The Reset.
        /// </summary>
        protected abstract void Reset();

        /// <summary>
        /// The TryMoveNext.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        protected abstract bool TryMoveNext(out T result);

        #endregion

        #region IEnumerator{T}

        /// <summary>
        /// The MoveNext.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool MoveNext()
        {
            bool result = false;
            // A call that arrives while another MoveNext or Reset holds the flag returns false
            // straight away instead of waiting, so callers on other threads can see a false end of
            // sequence.
            if (Interlocked.CompareExchange(ref _Lock, 1, 0) == 0)
            {
                try
                {
                    // Once AfterEnd is reached, later calls return false without calling
                    // TryMoveNext, until Reset is called.
                    if (State != EnumeratorState.AfterEnd)
                    {
                        T current;
                        if (TryMoveNext(out current))
                        {
                            State = EnumeratorState.Iterating;
                            result = true;
                            _Current = current;
                        }
                        else
                        {
                            // The current value is cleared at the end so that Current no longer
                            // holds the last item.
                            State = EnumeratorState.AfterEnd;
                            _Current = default(T);
                        }
                    }
                }
                finally
                {
                    // The flag is released in finally so that an exception thrown in TryMoveNext
                    // does not leave the enumerator locked for good.
                    Interlocked.Exchange(ref _Lock, 0);
                }
            }

            return result;
        }

        #endregion

        #region IEnumerator

        /// <summary>
        /// Gets the Current.
        /// </summary>
        object IEnumerator.Current => Current;

        /// <summary>
        /// The Reset.
        /// </summary>
        void IEnumerator.Reset()
        {
            // A Reset that collides with a running MoveNext is silently skipped.
            if (Interlocked.CompareExchange(ref _Lock, 1, 0) == 0)
            {
                try
                {
                    Reset();
                    // The state is set only after the derived Reset succeeds; if it throws, the
                    // old state is kept.
                    State = EnumeratorState.BeforeBegin;
                }
                finally
                {
                    Interlocked.Exchange(ref _Lock, 0);
                }
            }
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>The current element in the collection.</returns>
        /// <exception cref="InvalidOperationException">.</exception>
        public T Current
        {
            get
            {
                // Reading Current before the first MoveNext or after the end throws instead of
                // returning a stale or default value.
                if (State != EnumeratorState.Iterating)
                {
                    throw new InvalidOperationException();
                }

                return _Current;
            }
        }

        #endregion
    }
}
