/*
 * Extension methods that add, detect and remove a maximum-length validation on an
 * ExtensibleNumericUpDown. The validation class passes the limit to MaxLengthValidationBase. It
 * also supplies the base with the text currently selected in the control, read through
 * Win32.Edit_GetSelText. Remove deletes every matching validation and reports whether any existed.
 */
using System;
using System.Native;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations
{
    public static class NumericUpDownMaxLengthValidation
    {
        #region Methods
        public static void AddMaxLengthValidation(this ExtensibleNumericUpDown source, int maxDataLength)
        {
            if (source == null) throw new ArgumentNullException("source");

            // Each call builds a new validation with its own limit, and nothing here checks for an
            // existing one.
            source.Extensions.Add(new NumericUpDownMaxLengthValidation<ExtensibleNumericUpDown>(maxDataLength));
        }

        public static bool ContainsMaxLengthValidation(this ExtensibleNumericUpDown source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return source.Extensions.Contains<ExtensibleNumericUpDown, NumericUpDownMaxLengthValidation<ExtensibleNumericUpDown>>();
        }

        public static bool RemoveMaxLengthValidation(this ExtensibleNumericUpDown source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return source.Extensions.RemoveAll(x => x is NumericUpDownMaxLengthValidation<ExtensibleNumericUpDown>) > 0;
        }
        #endregion
    }
    internal class NumericUpDownMaxLengthValidation<TComponent> : MaxLengthValidationBase<TComponent>
        where TComponent : NumericUpDown, ISynchronizable, IExtensibleObject<TComponent>
    {
        #region Construction
        public NumericUpDownMaxLengthValidation(int maxDataLength)
            : base(maxDataLength)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called by the base with the component. The result is the selection as the native edit
        /// reports it.
        /// </summary>
        protected override string GetSelectedText(TComponent component)
        {
            var c = (Control)component;

            return Win32.Edit_GetSelText(c);
        }
        #endregion
    }
}
