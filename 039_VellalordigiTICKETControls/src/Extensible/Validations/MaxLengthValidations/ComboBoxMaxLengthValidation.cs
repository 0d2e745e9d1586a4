using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    /// <summary>
    /// Defines extension methods that provide a means to add and remove a maximum length validation for <see cref="ComboBox"/> component.
    /// </summary>
    public static class ComboBoxMaxLengthValidation
    {
        /// <summary>
        /// Adds a maximum length validation for this component.
        /// </summary>
        /// <param name="source">The source component to add a maximum length validation to.</param>
        /// <param name="maxDataLength">The maximum data length.</param>
        /// <requires description="Source component must not be null.">source != null</requires>
        public static void AddMaxLengthValidation(this ComboBox source, Int32 maxDataLength)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Registers the validation as a proxy extension on the combo box; removal and lookup
            // go through the same manager by this closed generic type.
            ExtensibleProxyManager.Add(source, new ComboBoxMaxLengthValidation<ComboBox>(maxDataLength));
        }

        /// <summary>
        /// Determines whether the specified component contains a maximum length validation.
        /// </summary>
        /// <param name="source">The source component.</param>
        /// <returns>true if this component contains a maximum length validation; otherwise, false.</returns>
        /// <requires description="Source component must not be null.">source != null</requires>
        public static Boolean ContainsMaxLengthValidation(this ComboBox source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Looks up by the exact type ComboBoxMaxLengthValidation<ComboBox>, the same one
            // AddMaxLengthValidation registers.
            return ExtensibleProxyManager.Contains<ComboBoxMaxLengthValidation<ComboBox>>(source);
        }

        /// <summary>
        /// Removes a maximum length validation for this component.
        /// </summary>
        /// <param name="source">The source component.</param>
        /// <returns>Whether which to dispose the extension.</returns>
        /// <requires description="Source component must not be null.">source != null</requires>
        /// <ensures description="The result must tell whether the removal has succeeded.">ContainsMaxLengthValidation(source) == !result</ensures>
        public static Boolean RemoveMaxLengthValidation(this ComboBox source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Removes only an extension of the type added by AddMaxLengthValidation; the result
            // comes straight from the proxy manager.
            return ExtensibleProxyManager.Remove<ComboBoxMaxLengthValidation<ComboBox>>(source);
        }
    }
}
