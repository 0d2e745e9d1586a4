/*
 * Extension methods that attach, detect and detach the max-value check on a NumericUpDown through
 * ExtensibleProxyManager. Each one throws ArgumentNullException for a null control.
 */
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxValueValidations
{
    public static class NumericUpDownMaxValueValidation
    {
        public static void AddMaxValueValidation(this NumericUpDown source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Contains and Remove look up the closed type
            // NumericUpDownMaxValueValidation<NumericUpDown>, which is the same type this line
            // creates.
            Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add(source, new NumericUpDownMaxValueValidation<NumericUpDown>());
        }

        public static bool ContainsMaxValueValidation(this NumericUpDown source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<NumericUpDownMaxValueValidation<NumericUpDown>>(source);
        }

        public static bool RemoveMaxValueValidation(this NumericUpDown source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<NumericUpDownMaxValueValidation<NumericUpDown>>(source);
        }
    }
}
