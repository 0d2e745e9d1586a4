/*
 * Tracks the distinct values found in a set of ids, each holding the ids grouped under it, and
 * exposes only the values that still have matching ids under the current filter. All values, plus
 * an optional fallback value, are built once in the constructor and kept in _DistinctValues, while
 * _MatchingValues is the visible part. When the inherited filter changes, OnFilterChanged passes
 * the filter to every value. It then adds, replaces or removes entries in the visible list and
 * raises the collected CollectionChanged events.
 */
namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using Vellalor.digiTICKET.Utilities;

    public class DistinctValueCollection : 
        FilteredIds,
        IEnumerable<IDistinctValue>, INotifyCollectionChanged
    {
        private readonly string _Name;
        private IComparer<IDistinctValue> _MatchingValuesComparer;
        /// <summary>
        /// Starts as a copy of all values in input order with the fallback last; later additions
        /// are placed using _MatchingValuesComparer.
        /// </summary>
        private IList<IDistinctValue> _MatchingValues;
        /// <summary>
        /// Never changes after construction and is the source each filter change is checked
        /// against.
        /// </summary>
        private IList<IDistinctValue> _DistinctValues;
        private readonly DateTime _LastModified;

        public IFallbackDistinctValue FallbackValue
		{
			get;
			private set;
		}

        /// <summary>
        /// Counts only the values that currently match, not all distinct values.
        /// </summary>
        public int Count
        {
            get { return _MatchingValues.Count; }
        }

        public DistinctValueCollection(IEnumerable<IGrouping<object, int>> groupedIdCollection, IValueConverterAndParameter displayConverterAndParameter, bool includeFallbackValue, string name, DateTime lastModified, IComparer valueComparer)
        {
            _DistinctValues = new List<IDistinctValue>();
            foreach (var idGroup in groupedIdCollection)
                _DistinctValues.Add(new DistinctValue(idGroup, displayConverterAndParameter));
            if (includeFallbackValue)
            {
                FallbackValue = new FallbackDistinctValue(displayConverterAndParameter);
                // Added after the grouped values, so it sits at the end of both lists.
                _DistinctValues.Add(FallbackValue);
            }
            else
            {
                FallbackValue = null;
            }

            _MatchingValues = new List<IDistinctValue>(_DistinctValues);
            _Name = name;
            _LastModified = lastModified;
            _MatchingValuesComparer = new DistinctValueComparer(valueComparer);
        }

        public IEnumerator<IDistinctValue> GetEnumerator()
        {
            return _MatchingValues.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public override string ToString()
        {
            // Prints the name, matching count/total count and the last-modified time.
            return string.Format("{0} : {1}/{2} : {3}", _Name, _MatchingValues.Count, _DistinctValues.Count(), _LastModified);
        }

        /// <summary>
        /// Each event index is taken from the list as it stands after the earlier changes in the
        /// loop, so an index holds only once the events before it are applied.
        /// </summary>
        protected override void OnFilterChanged(IEnumerable<int> value)
        {
            base.OnFilterChanged(value);
            _DistinctValues.ForEach(x => x.Filter = value);
            var values = new List<NotifyCollectionChangedEventArgs>();
            foreach (var distinctValue in _DistinctValues)
            {
                var index = _MatchingValues.IndexOf(distinctValue);
                // A value that still matches is reported as Replace at its index; a newly matching
                // value is inserted using the comparer and reported as Add at the returned index.
                if (distinctValue.MatchingIds.Any())
                {
                    if (index > -1)
                    {
                        values.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, distinctValue, distinctValue, index));
                    }
                    else
                    {
                        index = _MatchingValues.BinaryInsert(distinctValue, _MatchingValuesComparer);
                        values.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, distinctValue, index));
                    }
                }
                else if (index > -1)
                {
                    _MatchingValues.RemoveAt(index);
                    values.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, distinctValue, index));
                }
            }
            // When nothing matches any more, the individual events are replaced by a single Reset.
            if (_MatchingValues.Count == 0)
            {
                values.Clear();
                values.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            OnCollectionChanged(values);
        }

        private void OnCollectionChanged(IEnumerable<NotifyCollectionChangedEventArgs> eventArgs)
        {
            // Without subscribers the collected events are discarded.
            if (CollectionChanged != null)
            {
                foreach (var eventArg in eventArgs.Merge())
                {
                    CollectionChanged(this, eventArg);
                }
            }
        }
    }
}
