/*
 * Adapts an input element as an evaluation target: the value is read and written as the element's
 * string, the items source passes straight through, and value-change subscriptions are relayed
 * from the element with this target as the sender.
 */
using System;
using System.Collections;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets
{
    /// <summary>
    /// An input element as the target of an evaluation: its text value and its list of values.
    /// </summary>
    public class InputElementTarget : EvaluationTarget<IInputElement>
    {
        private EventHandler<ValueChangedFromEventArgs<string>> _Forwarder;

        public InputElementTarget(IInputElement target)
            : base(target)
        {
        }

        public override Type ValueType
        {
            get { return typeof(string); }
        }

        public override Object Value
        {
            get { return Target.Value; }
            // A value that is not a string throws InvalidCastException; null is passed on as null.
            set { Target.Value = (string)value; }
        }

        public override IEnumerable ItemsSource
        {
            get { return Target.ItemsSource; }
            set { Target.ItemsSource = value; }
        }

        public override Boolean SupportsItemsSource
        {
            get { return true; }
        }

        protected override void ValueChangedHandlerAdd(EventHandler<ValueChangedFromEventArgs> handler)
        {
            // Only the latest forwarder is stored, so removal unhooks that forwarder whatever
            // handler is passed to it.
            _Forwarder = (sender, e) => handler(this, e);
            Target.ValueChanged += _Forwarder;
        }

        protected override void ValueChangedHandlerRemove(EventHandler<ValueChangedFromEventArgs> handler)
        {
            Target.ValueChanged -= _Forwarder;
            _Forwarder = null;
        }
    }
}
