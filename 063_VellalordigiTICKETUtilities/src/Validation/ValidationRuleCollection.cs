/*
 * Combines validation rules for one to four input values into a single rule. Each generic class
 * keeps its rules in a private List, and its GetValidationMessages runs every rule in insertion
 * order and joins their messages into one sequence. The four classes share the same structure and
 * differ only in how many values each rule receives. Each one also carries
 * ICollection<IValidationRule> members that cast incoming rules to its own rule type, so a
 * collection can be filled and searched through either view. Name raises a change notification
 * through the base rule's OnPropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    public class ValidationRuleCollection<T> : ValidationRule<T>, IValidationRuleCollection<T>
    {
        private string _Name;
        /// <summary>
        /// The setter notifies only when the value actually changes, comparing strings ordinally,
        /// so assigning the same name twice raises one notification.
        /// </summary>
        public string Name { get { return _Name; } set { if (_Name != value) { _Name = value; OnPropertyChanged("Name"); } } }
        /// <summary>
        /// Sole storage for the rules: both collection views and all enumerators read and change
        /// this list, which keeps insertion order and allows duplicates.
        /// </summary>
        private List<IValidationRule<T>> _InternalCollection;

        public ValidationRuleCollection()
            : base()
        {
            _InternalCollection = new List<IValidationRule<T>>();
        }

        /// <summary>
        /// The query is deferred: nothing runs until the result is enumerated, and each enumeration
        /// calls every rule again. Cast goes through the non-generic enumerator, which yields the
        /// list in order. A rule that returns null counts as having no messages, and null or empty
        /// strings are dropped. For example, rules giving ["A", ""], null and ["B"] produce "A",
        /// "B". Changing the list while the result is being enumerated makes the List enumerator
        /// throw.
        /// </summary>
        public override IEnumerable<string> GetValidationMessages(T value)
        {
            return (from validationRule in this.Cast<IValidationRule<T>>()
                    from validationMessage in (validationRule.GetValidationMessages(value) ?? new string[] { })
                    select validationMessage).Where(x => !string.IsNullOrEmpty(x));
        }

        public IEnumerator<IValidationRule<T>> GetEnumerator()
        {            
            return _InternalCollection.GetEnumerator();
        }

        /// <summary>
        /// In the non-generic rule view, OfType keeps the list items that are IValidationRule at
        /// runtime, skips null entries and preserves list order.
        /// </summary>
        IEnumerator<IValidationRule> IEnumerable<IValidationRule>.GetEnumerator()
        {
            return this.OfType<IValidationRule>().GetEnumerator();
        }

        /// <summary>
        /// The cast throws InvalidCastException for a rule of another value type, so such a rule is
        /// never stored; a null item passes the cast and is added.
        /// </summary>
        void ICollection<IValidationRule>.Add(IValidationRule item)
        {
            this.Add((IValidationRule<T>)item);
        }

        public void Add(IValidationRule<T> item)
        {
            _InternalCollection.Add(item);
        }

        /// <summary>
        /// Clear is reachable only through an interface cast, and both interface versions empty the
        /// same list.
        /// </summary>
        void ICollection<IValidationRule<T>>.Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(IValidationRule<T> item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(IValidationRule<T>[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(IValidationRule<T> item)
        {
            return _InternalCollection.Remove(item);
        }

        int ICollection<IValidationRule<T>>.Count
        {
            get { return _InternalCollection.Count; }
        }

        /// <summary>
        /// Both views report false, so callers may add and remove rules.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        void ICollection<IValidationRule>.Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// Uses the same cast as Add: a rule of a different type throws InvalidCastException rather
        /// than returning false.
        /// </summary>
        bool ICollection<IValidationRule>.Contains(IValidationRule item)
        {
            return this.Contains((IValidationRule<T>)item);
        }

        /// <summary>
        /// Copying into an IValidationRule array is not offered by this view and throws
        /// NotSupportedException; the typed CopyTo above does work.
        /// </summary>
        void ICollection<IValidationRule>.CopyTo(IValidationRule[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Casts before removing, so a rule of another type throws instead of returning false.
        /// </summary>
        bool ICollection<IValidationRule>.Remove(IValidationRule item)
        {
            return this.Remove((IValidationRule<T>)item);
        }

        /// <summary>
        /// Both Count views read the same list, so they always agree.
        /// </summary>
        int ICollection<IValidationRule>.Count
        {
            get { return _InternalCollection.Count; }
        }

        bool ICollection<IValidationRule>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Non-generic enumeration resolves to the typed enumerator over the list, and the Cast in
        /// GetValidationMessages depends on this.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Two-value form of the collection above: each rule receives value1 and value2 together, and
    /// the other members behave as in the single-value class.
    /// </summary>
    public class ValidationRuleCollection<T1, T2> : ValidationRule<T1, T2>, IValidationRuleCollection<T1, T2>
    {
        private string _Name;
        public string Name { get { return _Name; } set { if (_Name != value) { _Name = value; OnPropertyChanged("Name"); } } }
        /// <summary>
        /// Holds the rules in insertion order; every member of this class reads or changes this one
        /// list.
        /// </summary>
        private List<IValidationRule<T1, T2>> _InternalList;

        public ValidationRuleCollection()
            : base()
        {
            _InternalList = new List<IValidationRule<T1, T2>>();
        }

        /// <summary>
        /// Passes both values to each rule in list order. Null message sets are treated as empty,
        /// null or empty strings are filtered out, and nothing runs until the result is enumerated.
        /// </summary>
        public override IEnumerable<string> GetValidationMessages(T1 value1, T2 value2)
        {
            return (from validationRule in this.Cast<IValidationRule<T1, T2>>()
                    from validationMessage in (validationRule.GetValidationMessages(value1, value2) ?? new string[] { })
                    select validationMessage).Where(x => !string.IsNullOrEmpty(x));
        }

        public IEnumerator<IValidationRule<T1, T2>> GetEnumerator()
        {            
            return _InternalList.GetEnumerator();
        }

        IEnumerator<IValidationRule> IEnumerable<IValidationRule>.GetEnumerator()
        {
            return this.OfType<IValidationRule>().GetEnumerator();
        }

        void ICollection<IValidationRule>.Add(IValidationRule item)
        {
            // Throws InvalidCastException unless the item is an IValidationRule<T1, T2> or null.
            this.Add((IValidationRule<T1, T2>)item);
        }

        public void Add(IValidationRule<T1, T2> item)
        {
            _InternalList.Add(item);
        }

        void ICollection<IValidationRule<T1, T2>>.Clear()
        {
            _InternalList.Clear();
        }

        public bool Contains(IValidationRule<T1, T2> item)
        {
            return _InternalList.Contains(item);
        }

        public void CopyTo(IValidationRule<T1, T2>[] array, int arrayIndex)
        {
            _InternalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(IValidationRule<T1, T2> item)
        {
            return _InternalList.Remove(item);
        }

        int ICollection<IValidationRule<T1, T2>>.Count
        {
            get { return _InternalList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        void ICollection<IValidationRule>.Clear()
        {
            _InternalList.Clear();
        }

        bool ICollection<IValidationRule>.Contains(IValidationRule item)
        {
            return this.Contains((IValidationRule<T1, T2>)item);
        }

        void ICollection<IValidationRule>.CopyTo(IValidationRule[] array, int arrayIndex)
        {
            // Always throws NotSupportedException; use the typed CopyTo instead.
            throw new NotSupportedException();
        }

        bool ICollection<IValidationRule>.Remove(IValidationRule item)
        {
            return this.Remove((IValidationRule<T1, T2>)item);
        }

        int ICollection<IValidationRule>.Count
        {
            get { return _InternalList.Count; }
        }

        bool ICollection<IValidationRule>.IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Three-value form; it differs from the others only in the arity of the rule type it stores
    /// and calls.
    /// </summary>
    public class ValidationRuleCollection<T1, T2, T3> : ValidationRule<T1, T2, T3>, IValidationRuleCollection<T1, T2, T3>
    {
        private string _Name;
        public string Name { get { return _Name; } set { if (_Name != value) { _Name = value; OnPropertyChanged("Name"); } } }
        private List<IValidationRule<T1, T2, T3>> _InternalList;

        public ValidationRuleCollection()
            : base()
        {
            _InternalList = new List<IValidationRule<T1, T2, T3>>();
        }

        public override IEnumerable<string> GetValidationMessages(T1 value1, T2 value2, T3 value3)
        {
            // Each rule gets all three values, and messages are joined in rule order; for example,
            // rules giving ["X"] and ["", "Y"] produce "X", "Y".
            return (from validationRule in this.Cast<IValidationRule<T1, T2, T3>>()
                    from validationMessage in (validationRule.GetValidationMessages(value1, value2, value3) ?? new string[] { })
                    select validationMessage).Where(x => !string.IsNullOrEmpty(x));
        }

        public IEnumerator<IValidationRule<T1, T2, T3>> GetEnumerator()
        {            
            return _InternalList.GetEnumerator();
        }

        IEnumerator<IValidationRule> IEnumerable<IValidationRule>.GetEnumerator()
        {
            return this.OfType<IValidationRule>().GetEnumerator();
        }

        void ICollection<IValidationRule>.Add(IValidationRule item)
        {
            // The cast decides which rules this view accepts: anything that is not an
            // IValidationRule<T1, T2, T3> throws.
            this.Add((IValidationRule<T1, T2, T3>)item);
        }

        public void Add(IValidationRule<T1, T2, T3> item)
        {
            _InternalList.Add(item);
        }

        void ICollection<IValidationRule<T1, T2, T3>>.Clear()
        {
            _InternalList.Clear();
        }

        public bool Contains(IValidationRule<T1, T2, T3> item)
        {
            return _InternalList.Contains(item);
        }

        public void CopyTo(IValidationRule<T1, T2, T3>[] array, int arrayIndex)
        {
            _InternalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(IValidationRule<T1, T2, T3> item)
        {
            return _InternalList.Remove(item);
        }

        int ICollection<IValidationRule<T1, T2, T3>>.Count
        {
            get { return _InternalList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        void ICollection<IValidationRule>.Clear()
        {
            _InternalList.Clear();
        }

        bool ICollection<IValidationRule>.Contains(IValidationRule item)
        {
            // Casts before searching, so a rule of another arity throws instead of returning
            // false.
            return this.Contains((IValidationRule<T1, T2, T3>)item);
        }

        void ICollection<IValidationRule>.CopyTo(IValidationRule[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        bool ICollection<IValidationRule>.Remove(IValidationRule item)
        {
            return this.Remove((IValidationRule<T1, T2, T3>)item);
        }

        int ICollection<IValidationRule>.Count
        {
            get { return _InternalList.Count; }
        }

        bool ICollection<IValidationRule>.IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Four-value form, stored in _InternalCollection like the single-value class; it behaves the
    /// same as the other three.
    /// </summary>
    public class ValidationRuleCollection<T1, T2, T3, T4> : ValidationRule<T1, T2, T3, T4>, IValidationRuleCollection<T1, T2, T3, T4>
    {
        private string _Name;
        public string Name { get { return _Name; } set { if (_Name != value) { _Name = value; OnPropertyChanged("Name"); } } }
        private List<IValidationRule<T1, T2, T3, T4>> _InternalCollection;

        public ValidationRuleCollection()
            : base()
        {
            _InternalCollection = new List<IValidationRule<T1, T2, T3, T4>>();
        }

        public override IEnumerable<string> GetValidationMessages(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            // Evaluates lazily over the list through the non-generic enumerator, so rules added
            // before enumeration starts are included.
            return (from validationRule in this.Cast<IValidationRule<T1, T2, T3, T4>>()
                    from validationMessage in (validationRule.GetValidationMessages(value1, value2, value3, value4) ?? new string[] { })
                    select validationMessage).Where(x => !string.IsNullOrEmpty(x));
        }

        public IEnumerator<IValidationRule<T1, T2, T3, T4>> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        IEnumerator<IValidationRule> IEnumerable<IValidationRule>.GetEnumerator()
        {
            return this.OfType<IValidationRule>().GetEnumerator();
        }

        void ICollection<IValidationRule>.Add(IValidationRule item)
        {
            // Delegates to the typed Add after a cast that throws for rules of another type.
            this.Add((IValidationRule<T1, T2, T3, T4>)item);
        }

        public void Add(IValidationRule<T1, T2, T3, T4> item)
        {
            _InternalCollection.Add(item);
        }

        void ICollection<IValidationRule<T1, T2, T3, T4>>.Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(IValidationRule<T1, T2, T3, T4> item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(IValidationRule<T1, T2, T3, T4>[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(IValidationRule<T1, T2, T3, T4> item)
        {
            return _InternalCollection.Remove(item);
        }

        int ICollection<IValidationRule<T1, T2, T3, T4>>.Count
        {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        void ICollection<IValidationRule>.Clear()
        {
            _InternalCollection.Clear();
        }

        bool ICollection<IValidationRule>.Contains(IValidationRule item)
        {
            return this.Contains((IValidationRule<T1, T2, T3, T4>)item);
        }

        void ICollection<IValidationRule>.CopyTo(IValidationRule[] array, int arrayIndex)
        {
            // Unsupported for the non-generic view, as in the other classes.
            throw new NotSupportedException();
        }

        bool ICollection<IValidationRule>.Remove(IValidationRule item)
        {
            return this.Remove((IValidationRule<T1, T2, T3, T4>)item);
        }

        int ICollection<IValidationRule>.Count
        {
            get { return _InternalCollection.Count; }
        }

        bool ICollection<IValidationRule>.IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Routes non-generic enumeration to the typed list enumerator.
            return this.GetEnumerator();
        }
    }
}
