/*
 * Wraps an event handler's method together with a weak reference to its target, so that
 * subscribing does not keep the subscriber alive, and calls the method by reflection while the
 * target survives. The constructor accepts only void methods taking (object, EventArgs-derived)
 * that are not declared on a compiler-generated type. TryGetTarget serves both TryInvoke and
 * IsMatch; a static handler has no target and counts as alive.
 */
using System.Windows;
using System.Reflection;
using System;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace System.Windows
{
    internal class WeakEventHandler
    {
        private Type _EventArgsType;
        private MethodInfo _Method;
        private Type _TargetType;
        private WeakReference _WeakTarget;

        public bool IsAlive {
            get {
                // A static handler leaves _WeakTarget null and so never expires.
                return this._WeakTarget == null || this._WeakTarget.IsAlive;
            }
        }

        public WeakEventHandler(Delegate handler)
        {
            this._Method = handler.Method;
            this._EventArgsType = this._Method.GetParameters()[1].ParameterType;
            if (handler.Target != null)
            {
                // The target type is kept strongly because only the target object itself must stay
                // collectable; ToString uses it.
                this._WeakTarget = new WeakReference(handler.Target);
                this._TargetType = handler.Target.GetType();
            }
            if ((object) this._Method == null || this._Method.GetParameters().Length != 2)
                throw new ArgumentException("T must be a delegate type taking 2 parameters");
            ParameterInfo parameterInfo1 = this._Method.GetParameters()[0];
            if (parameterInfo1.ParameterType != typeof (object))
                throw new ArgumentException("The first delegate parameter must be of type 'object'");
            ParameterInfo parameterInfo2 = this._Method.GetParameters()[1];
            if (!typeof (EventArgs).IsAssignableFrom(parameterInfo2.ParameterType))
                throw new ArgumentException("The second delegate parameter must be derived from type 'EventArgs'");
            if (this._Method.ReturnType != typeof (void))
                throw new ArgumentException("The delegate return type must be void.");
            // Captured-variable lambdas are declared on compiler-generated closure classes that
            // only the delegate references, so a weak reference to such a target could be
            // collected almost at once.
            if (this._Method.DeclaringType.GetCustomAttributes(typeof (CompilerGeneratedAttribute), false).Length > 0)
                throw new NotSupportedException("Anonymous delegate not supported");
        }

        public bool TryInvoke (object sender, EventArgs e)
        {
            bool RESULTRESUALTRESUALTRESUAL = false;
            object result;
            
            // When the target has been collected, nothing is invoked and false is returned,
            // letting the caller drop the handler.
            if (this.TryGetTarget(out result))
            {
                this._Method.Invoke(result, new object[2]
                {
                    sender,
                    (object) e
                });
                RESULTRESUALTRESUALTRESUAL = true;
            }
            return RESULTRESUALTRESUALTRESUAL;
        }

        private bool TryGetTarget(out object result) {
            if (this._WeakTarget == null) {
                result = null;
                return true;
            }
            // The target is read once, so one collected after a liveness check is not handed
            // back as alive.
            result = this._WeakTarget.Target;
            if (result != null) {
                return true;
            }
            result = null;
            return false;
        }

        public bool IsMatch(Delegate handler) {
            if ((object) handler == null) throw new ArgumentNullException("handler");
            object result;
            // Matches only a live target equal to the handler's target, with a method equal under
            // MethodInfoComparer; a collected target never matches.
            return this.TryGetTarget(out result) && object.Equals(handler.Target, result) && MethodInfoComparer.Default.Equals(handler.Method, this._Method);
        }

        public override string ToString() {
            // Prefers the captured target type's name over the declaring type's name, e.g.
            // "Panel.OnClick(object sender, EventArgs e)".
            return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}.{1}(object sender, {2} e)", this._TargetType != (Type)null ? (object) this._TargetType.Name : (object) this._Method.DeclaringType.Name, (object) this._Method.Name, (object) this._EventArgsType.Name);
        }
    }
}
