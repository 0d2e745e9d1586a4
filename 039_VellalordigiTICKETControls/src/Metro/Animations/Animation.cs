/*
 * Provides the base types for animations that drive a value on a target object. Animation adds a
 * weakly held target, an easing function and an abstract UpdateTarget(progress) to the timing
 * settings it inherits from Timeline. Animation<TValue> adds the getter and setter delegates that
 * read and write the animated value. A subclass implements UpdateTarget by reading the target,
 * computing a value for the progress and writing it back through SetValue.
 */
using System;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions;

namespace Vellalor.digiTICKET.Controls.Metro.Animations {
    [XmlType("Animation")]
    internal abstract class Animation : Timeline, IAnimation {
        protected const double MAX_PROGRESS = 1d;
        protected const double MIN_PROGRESS = 0d;
        /// <summary>
        /// Held weakly so the animation does not keep its target alive; it is null only after
        /// Target has been set to null.
        /// </summary>
        private WeakReference _WeakTarget;
        public abstract string TargetPropertyName { get; set; }

        public IEasingFunction EasingFunction { get; set; }

        protected Animation(object target) {
            if(target == null) throw new ArgumentNullException("target");
            _WeakTarget = new WeakReference(target);
        }

        public object Target {
            get {
                object result;
                // A collected target throws ObjectDisposedException, so a null result only ever
                // means Target was cleared on purpose.
                if((object)_WeakTarget != null) {
                    result = _WeakTarget.Target;
                    if(result == null) throw new ObjectDisposedException(GetType().Name);
                } else {
                    result = null;
                }
                return result;
            }
            set {
                _WeakTarget = value != null ? new WeakReference(value) : null;
            }
        }

        public abstract void UpdateTarget(double progress);
    }

    internal abstract class Animation<TValue> : Animation {
        private readonly Func<object, TValue> _GetValueMethod;
        private readonly Action<object, TValue> _SetValueMethod;

        protected Animation(object target, Func<object, TValue> getValueMethod, Action<object, TValue> setValueMethod) : base(target) {
            _GetValueMethod = getValueMethod;
            _SetValueMethod = setValueMethod;
        }

        /// <summary>
        /// Both accessors reject a null target before invoking the delegates given to the
        /// constructor; the delegates themselves are not checked.
        /// </summary>
        protected TValue GetValue(object target) {
            if(target == null) throw new ArgumentNullException("target");
            return _GetValueMethod.Invoke(target);
        }
        
        protected void SetValue(object target, TValue value) {
            if(target == null) throw new ArgumentNullException("target");
            _SetValueMethod.Invoke(target, value);
        }
    }
}
