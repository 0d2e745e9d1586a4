/*
 * Combines child validation rules into one rule whose messages are the merged messages of every
 * child, each checked against the same input values. The children live in a private list that the
 * collection members manage. Enumeration walks that list in insertion order, so messages come out
 * in the order the rules were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    public class ValidationRuleCollection : ValidationRule, IValidationRuleCollection
    {
        private List<IValidationRule> _InternalCollection;
        private string _Name;

        public ValidationRuleCollection()
            : base()
        {
            _InternalCollection = new List<IValidationRule>();
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    // Raised only when the name actually changes, so assigning the same value
                    // sends no notification.
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public override IEnumerable<string> GetValidationMessages(params object[] values)
        {
            // Deferred: children run only when the result is enumerated, so rules added before
            // then are included; a null child result counts as no messages, and null or empty
            // messages are dropped.
            return this.SelectMany(x => x.GetValidationMessages(values) ?? new string[] { }).Where(x => !string.IsNullOrEmpty(x));
        }
        public IEnumerator<IValidationRule> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(IValidationRule item)
        {
            _InternalCollection.Add(item);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(IValidationRule item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(IValidationRule[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(IValidationRule item)
        {
            return _InternalCollection.Remove(item);
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }
    }
}
