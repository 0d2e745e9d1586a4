namespace Vellalor.digiTICKET.Utilities.Collections
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Defines the <see cref="OrderedEnumerable{TElement, TKey}" />.
    /// </summary>
    /// <typeparam name="TElement">.</typeparam>
    /// <typeparam name="TKey">.</typeparam>
    internal class OrderedEnumerable<TElement, TKey> : OrderedEnumerable<TElement>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedEnumerable{TElement,TKey}"/> class.
        /// </summary>
        /// <param name="source">The source<see cref="IEnumerable{TElement}"/>.</param>
        /// <param name="keySelector">The keySelector<see cref="Func{TElement, TKey}"/>.</param>
        /// <param name="comparer">The comparer<see cref="IComparer{TKey}"/>.</param>
        /// <param name="descending">The descending<see cref="bool"/>.</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal OrderedEnumerable(IEnumerable<TElement> source,
            Func<TElement, TKey> keySelector, IComparer<TKey> comparer, bool descending)
            : base(source, SelectedKeyComparer.Create(keySelector, comparer, descending))
        {
            // These checks run after the base constructor has already received the comparer, and
            // Create falls back to the default comparer when the selector is null, so an
            // ArgumentNullException is still thrown here.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }
        }

        #endregion

        /// <summary>
        /// Defines the <see cref="SelectedKeyComparer" />.
        /// </summary>
        /// <seealso cref="IComparer{TElement}" />
        internal class SelectedKeyComparer : IComparer<TElement>
        {
            #region Fields

            /// <summary>
            /// Defines the _Descending.
            /// </summary>
            private bool _Descending;

            /// <summary>
            /// Defines the _KeyComparer.
            /// </summary>
            private IComparer<TKey> _KeyComparer;

            /// <summary>
            /// Defines the _KeySelector.
            /// </summary>
            private Func<TElement, TKey> _KeySelector;

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="SelectedKeyComparer"/> class.
            /// </summary>
            /// <param name="keySelector">The keySelector<see cref="Func{TElement, TKey}"/>.</param>
            /// <param name="keyComparer">The keyComparer<see cref="IComparer{TKey}"/>.</param>
            /// <param name="descending">The descending<see cref="bool"/>.</param>
            public SelectedKeyComparer(Func<TElement, TKey> keySelector, IComparer<TKey> keyComparer, bool descending)
            {
                _KeySelector = keySelector;
                _KeyComparer = keyComparer;
                _Descending = descending;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The Compare.
            /// </summary>
            /// <param name="x">The x.</param>
            /// <param name="y">The y.</param>
            /// <returns>The <see cref="int"/>.</returns>
            public int Compare(TElement x, TElement y)
            {
                int comparison;
                // The same reference, including two nulls, compares as equal without calling the
                // key selector.
                if (ReferenceEquals(x, y))
                {
                    comparison = 0;
                }
                else
                {
                    // A null element sorts before any other element and never reaches the key
                    // selector; value-type elements are always ordered by their keys.
                    if (ReferenceEquals(x, null))
                    {
                        comparison = -1;
                    }
                    else if (ReferenceEquals(y, null))
                    {
                        comparison = 1;
                    }
                    else
                    {
                        // Keys are selected again on every comparison, so the selector runs about
                        // twice per comparison and should be cheap and free of side effects.
                        comparison = _KeyComparer.Compare(_KeySelector(x), _KeySelector(y));
                    }
                }

                // Descending order flips the sign; the null-element cases flip as well, so
                // nulls come last in descending order.
                return comparison * (_Descending ? -1 : 1);
            }

            #endregion

            #region Static

            /// <summary>
            /// The Create.
            /// </summary>
            /// <param name="keySelector">The keySelector<see cref="Func{TElement, TKey}"/>.</param>
            /// <param name="comparer">The comparer<see cref="IComparer{TKey}"/>.</param>
            /// <param name="descending">The descending<see cref="bool"/>.</param>
            /// <returns>The <see cref="IComparer{TElement}"/>.</returns>
            public static IComparer<TElement> Create(Func<TElement, TKey> keySelector, IComparer<TKey> comparer,
                bool descending)
            {
                // If either the selector or the comparer is null, elements are ordered by their
                // own default comparer and the key is ignored entirely.
                return !ReferenceEquals(keySelector, null) && !ReferenceEquals(comparer, null)
                    ? new OrderedEnumerable<TElement, TKey>.SelectedKeyComparer(keySelector, comparer, descending)
                    : Comparer<TElement>.Default;
            }

            #endregion
        }
    }
}
