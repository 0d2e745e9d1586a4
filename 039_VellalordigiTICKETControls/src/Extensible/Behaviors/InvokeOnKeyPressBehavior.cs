/*
 * Runs a caller's action when a control receives a key press, by adding a behavior to the
 * control's extension collection. The static helpers check their arguments and wrap the action in
 * a delegate taking KeyPressEventArgs. The behavior hooks that delegate to KeyPress on whichever
 * control it is associated with, and moves the hook when the association changes. Keys already
 * marked handled are passed over, so when several such behaviors sit on one control, the first
 * that handles a key stops the others.
 */
using System;
using System.Linq;
using System.ServiceModel;

using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class InvokeOnKeyPressBehavior
    {
        #region ATTACH-BEHAVIOR

        public static void AddInvokeOnKeyPressBehavior<TComponent>(this TComponent source, Char character, Action action) where TComponent : Control, IExtensibleObject<TComponent>
        {
            // Wraps the single character in an array so that matching goes through the array
            // overload.
            AddInvokeOnKeyPressBehavior<TComponent>(source, new[] { character }, action);
        }

        public static void AddInvokeOnKeyPressBehavior<TComponent>(this TComponent source, Char[] characters, Action action) where TComponent : Control, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Only matching characters are consumed. Handled is set before the action runs, so
            // these behaviors' later handlers skip the key even if the action throws.
            var invokeDelegate = new Action<KeyPressEventArgs>(
                kp =>
                {
                    if (characters.Contains(kp.KeyChar))
                    {
                        kp.Handled = true;
                        action.Invoke();
                    }
                }
            );

            source.Extensions.Add(new InvokeOnKeyPressBehavior<TComponent>(invokeDelegate));
        }

        public static void AddInvokeOnKeyPressBehavior<TComponent>(this TComponent source, Action<KeyPressEventArgs> action) where TComponent : Control, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // The delegate is used as given, so it alone decides whether to set Handled.
            source.Extensions.Add(new InvokeOnKeyPressBehavior<TComponent>(action));
        }

        #endregion

        #region REMOVE-BEHAVIOR

        public static Boolean ContainsInvokeOnKeyPressBehavior<TComponent>(this TComponent source) where TComponent : Control, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Finds a behavior of this closed generic type no matter which overload added it.
            return ExtensibilityExtends.Contains<TComponent, InvokeOnKeyPressBehavior<TComponent>>(source.Extensions);
        }

        #endregion
    }

    internal class InvokeOnKeyPressBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
    {
        #region FIELDS

        private readonly Action<KeyPressEventArgs> _InvokeDelegate;

        #endregion

        #region CONSTRUCTORS

        public InvokeOnKeyPressBehavior(Action<KeyPressEventArgs> invokeDelegate)
        {
            if (invokeDelegate == null)
            {
                throw new ArgumentNullException("invokeDelegate");
            }

            _InvokeDelegate = invokeDelegate;
        }

        #endregion

        #region INTRINSIC-FUNCTIONS

        /// <summary>
        /// Unhooking from the previous control first keeps a reassigned behavior from firing for
        /// both controls.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
        {
            if (oldValue != null)
            {
                oldValue.KeyPress -= OnKeyPress;
            }

            if (newValue != null)
            {
                newValue.KeyPress += OnKeyPress;
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        private void OnKeyPress(Object sender, KeyPressEventArgs e)
        {
            // Skips keys that an earlier handler already consumed.
            if (!e.Handled)
            {
                _InvokeDelegate(e);
            }
        }

        #endregion
    }
}
