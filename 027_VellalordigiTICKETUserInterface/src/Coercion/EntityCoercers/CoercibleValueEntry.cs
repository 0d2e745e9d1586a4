/*
 * Links one coercible value to the coercions acting on it and controls their lifetime. AddCoercion
 * records a coercion under a lock, then points it at the value and connects it. RemoveCoercion and
 * ClearCoercions take coercions out under the same lock and dispose them only after the lock is
 * released. Disposing the entry clears and disposes every coercion and sets the list to null.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers {
    internal class CoercibleValueEntry<TOwner> : Disposable where TOwner : IExtensibleObject<TOwner> {
        private List<IValueCoercion<TOwner>> _Coercions;
        private Object _CoercionsLock = new Object();

        public ICoercibleValue<TOwner> CoercibleValue { get; private set; }
        public IEnumerable<IValueCoercion<TOwner>> Coercions {
            get {
                // This returns the live list rather than a copy, and it is null once the entry has
                // been disposed.
                return _Coercions;
            }
        }

        public CoercibleValueEntry(ICoercibleValue<TOwner> coercibleValue) {
            if (coercibleValue == null) {
                throw new ArgumentNullException("coercibleValue");
            }

            CoercibleValue = coercibleValue;
            _Coercions = new List<IValueCoercion<TOwner>>();
        }

        public void AddCoercion(IValueCoercion<TOwner> coercion) {
            if (coercion == null) {
                throw new ArgumentNullException("coercion");
            }

            lock (_CoercionsLock) {
                _Coercions.Add(coercion);
            }

            // Target and Connect run after the lock is released, so the coercion is already in the
            // list when it connects.
            coercion.Target = CoercibleValue;
            coercion.Connect();
        }

        public void ClearCoercions() {
            IValueCoercion<TOwner>[] coercions;

            lock (_CoercionsLock) {
                // A snapshot is taken so the list can be emptied inside the lock while each
                // Dispose runs outside it.
                coercions = _Coercions.ToArray();
                _Coercions.Clear();
            }

            foreach (IValueCoercion<TOwner> coercion in coercions) {
                coercion.Dispose();
            }
        }

        public Boolean RemoveCoercion(IValueCoercion<TOwner> coercion) {
            if (coercion == null) {
                throw new ArgumentNullException("coercion");
            }

            Boolean wasRemoved = false;

            // Like Add and Clear, this removal takes the lock; Dispose runs outside it.
            lock (_CoercionsLock) {
                wasRemoved = _Coercions.Remove(coercion);
            }

            // Only a coercion that was actually in this entry is disposed; an unknown one is left
            // untouched and false is returned.
            if (wasRemoved) {
                coercion.Dispose();
            }

            return wasRemoved;
        }

        protected override void Dispose(Boolean disposing) {
            // This guard means a second Dispose call skips clearing, because the list is already
            // null.
            if (_Coercions != null) {
                ClearCoercions();
                _Coercions = null;
            }

            base.Dispose(disposing);
        }
    }
}
