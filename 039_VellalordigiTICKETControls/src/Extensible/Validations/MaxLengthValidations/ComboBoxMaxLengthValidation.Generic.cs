using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    /// <summary>
    /// Provides an implementation of <see cref="MaxLengthValidationBase{TComboBox}"/> for <see cref="ComboBox"/> components.
    /// </summary>
    /// <typeparam name="TComboBox">Type of the source component.</typeparam>
    /// <requires description="Source component must not be null.">typeof(TComboBox).IsSubclassOf(typeof(ComboBox))</requires>
    internal class ComboBoxMaxLengthValidation<TComboBox> : MaxLengthValidationBase<TComboBox>
        where TComboBox : ComboBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxMaxLengthValidation{TComboBox}"/> class.
        /// </summary>
        /// <param name="maxDataLength">The maximum data length.</param>
        public ComboBoxMaxLengthValidation(Int32 maxDataLength)
            : base(maxDataLength)
        {
        }

        /// <summary>
        /// Gets the text that is selected in the specified component.
        /// </summary>
        /// <param name="component">The source component.</param>
        /// <returns>The text that is selected; or <see cref="String.Empty" />, if no text is selected.</returns>
        protected override String GetSelectedText(TComboBox component)
        {
            // Only the highlighted part of the editable text, not the whole Text value, is handed
            // to the base validation.
            return component.SelectedText;
        }
    }
}
