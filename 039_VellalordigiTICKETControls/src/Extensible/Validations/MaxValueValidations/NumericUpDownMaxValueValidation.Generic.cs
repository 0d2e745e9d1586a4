/*
 * Checks a NumericUpDown's text each time it changes and reports a ValidationException through
 * ExceptionHandler when the typed number is above the control's Maximum. The proxy base assigns
 * the control, and OnComponentChanged moves the TextChanged handler from the old control to the
 * new one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxValueValidations
{
    internal class NumericUpDownMaxValueValidation<TNumericUpDown>: ProxyBehavior<TNumericUpDown>
        where TNumericUpDown: NumericUpDown
    {
        protected override void OnComponentChanged(TNumericUpDown oldValue, TNumericUpDown newValue)
        {
            if (oldValue != null)
            {
                // Unhooking the old control stops it from running this check after the behavior
                // has moved to another control.
                oldValue.TextChanged -= new EventHandler(OnTextChanged);
            }
            if (newValue != null)
            {
                newValue.TextChanged += new EventHandler(OnTextChanged);
            }
            base.OnComponentChanged(oldValue, newValue);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            var component = Component;
            // Skips the check when the text is empty or the control has no top-level form, is
            // hidden, is disabled or is read-only.
            if (component == null || string.IsNullOrEmpty(Component.Text) || component.TopLevelControl == null
                || !component.Visible || !component.Enabled || component.ReadOnly)
            {
                return;
            }
            double value;
            // For example, with Maximum 100, text "150" parses to 150 and goes on to report, while
            // "100" or text that fails to parse returns here.
            if (!Parse.TryParse(component.Text, out value) || value <= (double) component.Maximum)
            {
                return;
            }
            var ex
                = new ValidationException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "The value entered '{0}' is greater than the allowed maximum '{1}'", value,
                                  component.Maximum));
            // The exception is passed to the handler, not thrown out of the TextChanged event.
            ExceptionHandler.Handle(ex);
        }
    }
}
