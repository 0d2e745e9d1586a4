/*
 * Base for wrappers that expose a target's value, value type and items source through abstract
 * members. ValueChanged is relayed lazily: OnValueChanged is attached to the underlying source
 * through ValueChangedHandlerAdd when the first handler subscribes. It is removed through
 * ValueChangedHandlerRemove when the last handler leaves, and Dispose removes it as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets
{
    public abstract class EvaluationTarget : Disposable, INotifyValueChangedFrom
    {
        /// <summary>
        /// True while OnValueChanged is attached through ValueChangedHandlerAdd, so it is attached
        /// at most once and removed only if it was added.
        /// </summary>
        private Boolean _HasValueChangedHandler;
        private EventHandler<ValueChangedFromEventArgs> _ValueChanged;

        private Object _Target;

        public Object Target
        {
            get { return _Target; }
            private set { _Target = value; }
        }

        protected EvaluationTarget(Object target)
        {
            Target = target;
        }

        #region INotifyValueChangedFrom

        public event EventHandler<ValueChangedFromEventArgs> ValueChanged
        {
            add
            {
                _ValueChanged += value;
                // Only the subscription that makes the delegate list non-null attaches the relay;
                // later subscriptions just join the list.
                if (_ValueChanged != null &&
                    !_HasValueChangedHandler)
                {
                    ValueChangedHandlerAdd(OnValueChanged);
                    _HasValueChangedHandler = true;
                }
            }
            remove
            {
                _ValueChanged -= value;
                // Detaches only once the list is empty again, for example after two adds and two
                // removes.
                if (_ValueChanged == null &&
                    _HasValueChangedHandler)
                {
                    ValueChangedHandlerRemove(OnValueChanged);
                    _HasValueChangedHandler = false;
                }
            }
        }

        protected abstract void ValueChangedHandlerAdd(EventHandler<ValueChangedFromEventArgs> handler);

        protected abstract void ValueChangedHandlerRemove(EventHandler<ValueChangedFromEventArgs> handler);

        private void OnValueChanged(Object sender, ValueChangedFromEventArgs e)
        {
            // The local copy keeps the call from seeing a list that was cleared between the check
            // and the invoke.
            EventHandler<ValueChangedFromEventArgs> handler = _ValueChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        #region IEvaluationTarget

        public abstract Type ValueType { get; }

        public abstract Object Value { get; set; }

        public abstract IEnumerable ItemsSource { get; set; }

        public abstract Boolean SupportsItemsSource { get; }

        #endregion

        #region ManagedObject

        protected override void Dispose(Boolean disposing)
        {
            if (_HasValueChangedHandler)
            {
                ValueChangedHandlerRemove(OnValueChanged);
            }
            Target = null;

            base.Dispose(disposing);

            _ValueChanged = null;
        }

        #endregion
    }
}
