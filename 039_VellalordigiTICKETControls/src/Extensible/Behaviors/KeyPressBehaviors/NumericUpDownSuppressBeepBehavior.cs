/*
 * Marks every control character other than backspace typed into a NumericUpDown as handled, so the
 * control does not process it. The extension methods reject null and attach, query or detach the
 * behavior through ExtensibleProxyManager. Each time the behavior is bound to a new component, it
 * moves its KeyPress subscription to that component.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using NumericUpDown = System.Windows.Forms.NumericUpDown;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
    public static class NumericUpDownSuppressBeepBehavior
    {
        public static void AddSuppressBeepBehavior(this NumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A new behavior instance is created on each call.
            ExtensibleProxyManager.Add(source, new NumericUpDownSuppressBeepBehavior<NumericUpDown>());
        }

        public static bool ContainsSuppressBeepBehavior(this NumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Contains<NumericUpDownSuppressBeepBehavior<NumericUpDown>>(source);
        }

        public static bool RemoveSuppressBeepBehavior(this NumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Remove<NumericUpDownSuppressBeepBehavior<NumericUpDown>>(source);
        }
    }

    internal class NumericUpDownSuppressBeepBehavior<TComponent> : ProxyBehavior<TComponent>
        where TComponent : NumericUpDown
    {
        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            // Unsubscribing from the old control first means a behavior moved between controls
            // listens to only one of them. The base class is notified only after the handlers are
            // moved.
            if (oldValue != null)
            {
                oldValue.KeyPress -= OnKeyPress;
            }

            if (newValue != null)
            {
                newValue.KeyPress += OnKeyPress;
            }

            base.OnComponentChanged(oldValue, newValue);
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Presses already handled by earlier handlers are skipped. Backspace is excluded so
            // deletion keeps working. For example, Enter ('\r') is a control character and becomes
            // handled, while '5' is not and leaves Handled false.
            if (!e.Handled && e.KeyChar != '\b')
            {
                e.Handled = char.IsControl(e.KeyChar);
            }
        }
    }
}
