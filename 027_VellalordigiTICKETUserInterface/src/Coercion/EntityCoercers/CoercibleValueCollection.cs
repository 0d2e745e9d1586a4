/*
 * Keeps an owner's coercible values keyed by name, each wrapped in an entry that also holds the
 * coercions added for it. A lookup by name that misses calls an optional factory delegate, and any
 * value the factory produces is wrapped and stored so later lookups find it directly. The
 * ICollection members act on the values themselves. The coercion methods reach entries through the
 * same lookup, so adding a coercion for an unknown name either creates its value or throws.
 * Disposing disposes every stored entry and drops the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion;
using System.Globalization;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
    class CoercibleValueCollection<TOwner> : Disposable, ICollection<ICoercibleValue<TOwner>>
        where TOwner : IExtensibleObject<TOwner>
    {

        #region Dictionary backed story

        /// <summary>
        /// The key is each value's Name and must be unique, so adding a second value with the same
        /// name throws from Dictionary.Add.
        /// </summary>
        private Dictionary<string, CoercibleValueEntry<TOwner>> _InternalDictionary;
        private TryGetValueDelegate<string, ICoercibleValue<TOwner>> _TryCreateCoercibleValueDelegate;

        private IEnumerable<ICoercibleValue<TOwner>> CoercibleValues
        {
            // Copies the values into an array, so enumerating does not fail if entries are added
            // or removed meanwhile. Each enumeration, Contains or CopyTo builds a fresh array.
            get { return _InternalDictionary.Values.Select(x => x.CoercibleValue).ToArray(); }
        }
        #endregion

        #region Constructors

        public CoercibleValueCollection(TryGetValueDelegate<string, ICoercibleValue<TOwner>> tryCreateCoercibleValueDelegate)
        {
            _InternalDictionary = new Dictionary<string, CoercibleValueEntry<TOwner>>();
            this._TryCreateCoercibleValueDelegate = tryCreateCoercibleValueDelegate;
        }
        #endregion

        #region Dictionary proxy members
        public int Count
        {
            get { return _InternalDictionary.Count; }
        }

        bool ICollection<ICoercibleValue<TOwner>>.IsReadOnly
        {
            get { return false; }
        }

        public void Add(ICoercibleValue<TOwner> item)
        {
            Add(new CoercibleValueEntry<TOwner>(item));
        }

        /// <summary>
        /// Drops the entries without disposing them, unlike Dispose.
        /// </summary>
        public void Clear()
        {
            _InternalDictionary.Clear();
        }

        bool ICollection<ICoercibleValue<TOwner>>.Contains(ICoercibleValue<TOwner> item)
        {
            return CoercibleValues.Contains(item);
        }

        void ICollection<ICoercibleValue<TOwner>>.CopyTo(ICoercibleValue<TOwner>[] array, int arrayIndex)
        {
            CoercibleValues.ToList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removal goes by name only, so a different value object that shares a stored value's name
        /// also removes that entry.
        /// </summary>
        bool ICollection<ICoercibleValue<TOwner>>.Remove(ICoercibleValue<TOwner> item)
        {
            return _InternalDictionary.Remove(item.Name);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<ICoercibleValue<TOwner>> GetEnumerator()
        {
            return this.CoercibleValues.GetEnumerator();
        }
        #endregion

        #region Core methods
        private void Add(CoercibleValueEntry<TOwner> item)
        {
            _InternalDictionary.Add(item.CoercibleValue.Name, item);
        }
        #endregion

        #region Coercion methods

        public void AddCoercion(string name, IValueCoercion<TOwner> coercion)
        {
            // An empty name is rejected with ArgumentNullException, the same as a null name.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (coercion == null)
            {
                throw new ArgumentNullException("coercion");
            }

            CoercibleValueEntry<TOwner> coercibleValueEntry = GetCoercibleValueEntry(name);

            coercibleValueEntry.AddCoercion(coercion);
        }

        public void ClearCoercions()
        {
            // Copies the entries first, so each ClearCoercions call runs over the copy rather than
            // over the live dictionary.
            CoercibleValueEntry<TOwner>[] values = this._InternalDictionary.Values.ToArray<CoercibleValueEntry<TOwner>>();

            foreach (CoercibleValueEntry<TOwner> item in values)
            {
                item.ClearCoercions();
            }
        }

        /// <summary>
        /// Looks only at stored entries and never calls the factory, so it can return false for a
        /// name that TryGetCoercibleValue would create.
        /// </summary>
        public bool Contains(string name)
        {
            return this._InternalDictionary.ContainsKey(name);
        }

        private CoercibleValueEntry<TOwner> GetCoercibleValueEntry(string name)
        {
            CoercibleValueEntry<TOwner> result;

            if (!TryGetCoercibleValueEntry(name, out result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Unable to locate CoercibleValue '{0}'", name));
            }

            return result;
        }

        public bool RemoveCoercions(string name)
        {
            CoercibleValueEntry<TOwner> coercibleValueEntry = GetCoercibleValueEntry(name);

            // Returns true only if the entry had at least one coercion to remove. An unknown name
            // that the factory cannot create still throws from GetCoercibleValueEntry.
            bool result = coercibleValueEntry.Coercions.Any();

            if (result)
            {
                coercibleValueEntry.ClearCoercions();
            }

            return result;
        }

        #endregion

        #region TryGetCoercibleValue methods

        public bool TryGetCoercibleValue(string name, out ICoercibleValue<TOwner> result)
        {
            CoercibleValueEntry<TOwner> entry;

            result = TryGetCoercibleValueEntry(name, out entry) ? entry.CoercibleValue : null;

            return result != null;
        }

        private bool TryGetCoercibleValueEntry(string name, out CoercibleValueEntry<TOwner> result)
        {
            ICoercibleValue<TOwner> coercibleValue;

            // Example: with an empty dictionary and a factory that accepts "Price", the first
            // lookup of "Price" creates and stores its entry and returns true, and the second
            // lookup finds it in the dictionary. Without a factory, or when the factory declines,
            // result is null and the method returns false.
            if (!_InternalDictionary.TryGetValue(name, out result))
            {
                if (_TryCreateCoercibleValueDelegate
                 != null && _TryCreateCoercibleValueDelegate(name, out coercibleValue))
                {
                    result = new CoercibleValueEntry<TOwner>(coercibleValue);

                    Add(result);
                }
                else
                {
                    result = null;
                }
            }

            return result != null;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Because the dictionary is set to null afterwards, this check makes a second Dispose
            // do nothing.
            if (this._InternalDictionary != null)
            {
                foreach (CoercibleValueEntry<TOwner> item in this._InternalDictionary.Values)
                {
                    item.Dispose();
                }

                this._InternalDictionary = null;
            }

            base.Dispose(disposing);
        }
    }
}
