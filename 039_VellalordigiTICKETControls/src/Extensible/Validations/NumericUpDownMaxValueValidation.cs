/*
 * Extension methods that add, detect and remove a max-value validation behavior on an extensible
 * numeric up-down control. Each throws ArgumentNullException for a null source. The behavior
 * subscribes its OnTextChanged handler to the TextChanged event of whichever control it is
 * associated with, and moves that subscription when the control changes.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
    public static class NumericUpDownMaxValueValidation
    {
        public static void AddMaxValueValidation(this ExtensibleNumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            source.Extensions.Add(new NumericUpDownMaxValueValidation<ExtensibleNumericUpDown>());
        }

        public static bool ContainsMaxValueValidation(this ExtensibleNumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            return source.Extensions.Contains<ExtensibleNumericUpDown, NumericUpDownMaxValueValidation<ExtensibleNumericUpDown>>();
        }

        public static bool RemoveMaxValueValidation(this ExtensibleNumericUpDown source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            // True when at least one validation was removed; every matching instance goes, not
            // only the first.
            return source.Extensions.RemoveAll(x => x is NumericUpDownMaxValueValidation<ExtensibleNumericUpDown>)
                > 0;
        }
    }

    internal partial class NumericUpDownMaxValueValidation<TNumericUpDown> : Behavior<TNumericUpDown>
        where TNumericUpDown : NumericUpDown, IExtensibleObject<TNumericUpDown>
    {
        protected override void OnAssociatedObjectChanged(TNumericUpDown oldValue, TNumericUpDown newValue)
        {
            // Unhooking the old control first means a reassigned behavior is never left subscribed
            // to two controls.
            if (oldValue != null)
            {
                oldValue.TextChanged -= OnTextChanged;
            }

            if (newValue != null)
            {
                newValue.TextChanged += OnTextChanged;
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }
    }
}
