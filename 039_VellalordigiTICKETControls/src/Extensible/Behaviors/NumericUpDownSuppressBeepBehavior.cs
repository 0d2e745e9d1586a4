/*
 * Extension methods that add and detect a behavior on a NumericUpDown that marks typed control
 * characters, other than backspace, as handled. The behavior follows its associated object.
 * Whenever that object changes, the behavior moves its KeyPress handler from the old control to
 * the new one before calling the base, so only the current control feeds it key presses.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class NumericUpDownSuppressBeepBehavior
    {
        #region Methods

        public static void AddSuppressBeepBehavior<TNumericUpDown>(this TNumericUpDown source) where TNumericUpDown : NumericUpDown, IExtensibleObject<TNumericUpDown>
        {
            if (source == null) throw new ArgumentNullException("source");

            source.Extensions.Add(new NumericUpDownSuppressBeepBehavior<TNumericUpDown>());
        }

        public static bool ContainsSuppressBeepBehavior<TNumericUpDown>(this TNumericUpDown source) where TNumericUpDown : NumericUpDown, IExtensibleObject<TNumericUpDown>
        {
            if (source == null) throw new ArgumentNullException("source");

            return source.Extensions.Contains<TNumericUpDown, NumericUpDownSuppressBeepBehavior<TNumericUpDown>>();
        }

        private static bool Finder<TNumericUpDown>(IExtension<TNumericUpDown> extension) where TNumericUpDown : NumericUpDown, IExtensibleObject<TNumericUpDown>
        {
            return extension is NumericUpDownSuppressBeepBehavior<TNumericUpDown>;
        }

        #endregion
    }

    internal class NumericUpDownSuppressBeepBehavior<TComponent> : Behavior<TComponent> where TComponent : NumericUpDown, IExtensibleObject<TComponent>
    {
        #region Methods

        /// <summary>
        /// Unhooking first means a behavior moved between controls stops hearing the one it left.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
        {
            if (oldValue != null)
            {
                ((Control)oldValue).KeyPress -= OnKeyPress;
            }

            if (newValue != null)
            {
                ((Control)newValue).KeyPress += OnKeyPress;
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Example: Enter ('\r') is a control character, so Handled becomes true. A typed 'a'
            // leaves Handled false. Backspace is skipped so it can still delete. Events already
            // handled by an earlier handler are left as they are.
            if ((e.Handled == false) &&
                (e.KeyChar != '\b'))
            {
                e.Handled = char.IsControl(e.KeyChar);
            }
        }
        #endregion
    }
}
