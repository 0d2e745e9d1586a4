/*
 * Animates a struct value between optional From and To ends and leaves the interpolation itself to
 * CalculateValue in subclasses.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations {
    internal abstract class RangeAnimation<TValue> : Animation<TValue> where TValue : struct {
        private TValue _AppliedFrom;
        private TValue _AppliedTo;
        private string _TargetPropertyName;

        protected RangeAnimation(object target, Func<object, TValue> getValueMethod, Action<object, TValue> setValueMethod) : base(target, getValueMethod, setValueMethod) {}

        protected abstract TValue CalculateValue(TValue from, TValue to, double progress);

        public Nullable<TValue> From { get; set; }
        public override string TargetPropertyName { get { return _TargetPropertyName; } set { _TargetPropertyName = value; } }
        public Nullable<TValue> To { get; set; }

        public sealed override void UpdateTarget(double progress) {
            object target = Target;
            // A missing end is filled from the target's current value, read again on every call,
            // so it follows whatever the previous update wrote. With both ends set, the getter is
            // never called.
            if(From == null || To == null) {
                TValue oldValue = GetValue(target);
                _AppliedFrom = From != null ? (TValue)From : oldValue;
                _AppliedTo = To != null ? (TValue)To : oldValue;
            } else {
                _AppliedFrom = (TValue)From;
                _AppliedTo = (TValue)To;
            }
            // The computed value is written back through the setter delegate, and the chosen ends
            // are kept in fields.
            TValue newValue = CalculateValue(_AppliedFrom, _AppliedTo, progress);
            SetValue(target, newValue);
        }
    }
}
