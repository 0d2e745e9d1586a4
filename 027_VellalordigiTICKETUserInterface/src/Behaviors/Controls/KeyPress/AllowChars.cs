/*
 * Filters typing in a WinForms control: when the behavior is attached it subscribes to the
 * control's KeyPress event, and when it is detached it unsubscribes. Any character outside the
 * Value string is marked handled so the control never receives it, and KeyPressHelper is told of
 * the rejected key. Backspace is the only exception and is always let through. Subclasses change
 * which characters pass by overriding IsCharacterAllowed.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress {
    public class AllowChars<TControl> : SingleValuedBehavior<TControl> where TControl : Control, IExtensibleObject<TControl> {
        private const char BACKSPACE = '\b';

        #region Methods

        private Boolean IsAllowed(Char value) {
            // Always allow backspace key

            return (value == BACKSPACE) || IsCharacterAllowed(value);
        }

        protected virtual Boolean IsCharacterAllowed(Char value) {
            // Value is used as a set of characters, so a Value of "0123456789" accepts digits
            // only.
            return Value.Contains(value);
        }

        protected override void OnAssociatedObjectChanged(TControl oldValue, TControl newValue) {
            if (oldValue != null) {
                // The handler is removed from the old control so a detached control is no longer
                // filtered.
                oldValue.KeyPress -= OnKeyPress;
            }

            if (newValue != null) {
                newValue.KeyPress += OnKeyPress;
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        private void OnKeyPress(Object sender, KeyPressEventArgs e) {
            // A key another handler has already consumed is left alone, so it is neither rejected
            // nor reported a second time.
            if ((!e.Handled) && (!IsAllowed(e.KeyChar))) {
                e.Handled = true;

                KeyPressHelper.NotifyInvalidKeyPress();
            }
        }

        #endregion
    }
}
