/*
 * Attaches a caller's KeyPress handler to an extensible control as a removable behavior.
 * AddKeyPressBehavior checks both arguments for null and puts a new behavior into the control's
 * extension collection. ContainsKeyPressBehavior looks for one by type. The behavior holds the
 * handler only through a weak reference. Whenever its associated control changes, it moves the
 * subscription, unhooking the old control before hooking the new one.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class KeyPressBehavior
    {
        public static void AddKeyPressBehavior<TComponent>(this TComponent source, [NotNull] KeyPressEventHandler eventHandler)
            where TComponent : Control, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            if (eventHandler == null)
            {
                throw new ArgumentNullException(@"eventHandler");
            }

            source.Extensions.Add(new KeyPressBehavior<TComponent>(eventHandler));
        }

        public static bool ContainsKeyPressBehavior<TComponent>(this TComponent source)
            where TComponent : Control, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            return source.Extensions.Contains<TComponent, KeyPressBehavior<TComponent>>();
        }

        private static bool KeyPressBehaviorMatch<TComponent>(IExtension<TComponent> x) where TComponent : Control, IExtensibleObject<TComponent>
        {
            return x is KeyPressBehavior<TComponent>;
        }
    }

    internal class KeyPressBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// The reference is weak, so the behavior does not by itself keep the handler, or the
        /// object the handler points at, alive.
        /// </summary>
        private WeakReference _WeakEventHandler;

        public KeyPressBehavior(KeyPressEventHandler eventHandler)
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException(@"eventHandler");
            }

            _WeakEventHandler = new WeakReference(eventHandler);
        }

        protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
        {
            KeyPressEventHandler eventHandler;
            // If the handler has already been collected, neither control is touched, but the base
            // call below still runs.
            if (_WeakEventHandler.TryGetTarget(out eventHandler))
            {
                // Detaching from the previous control before attaching to the new one leaves the
                // handler subscribed on one control only when the behavior moves.
                if (oldValue != null)
                {
                    oldValue.KeyPress -= eventHandler;
                }

                if (newValue != null)
                {
                    newValue.KeyPress += eventHandler;
                }
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }
    }
}
