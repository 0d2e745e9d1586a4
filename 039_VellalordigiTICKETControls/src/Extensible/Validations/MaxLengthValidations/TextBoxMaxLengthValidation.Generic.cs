/*
 * Binds the max-length validation to TextBox and its subclasses by supplying TextBox.SelectedText
 * as the selection that the base class subtracts before it compares the text against the limit.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    internal class TextBoxMaxLengthValidation<TTextBox>
        : MaxLengthValidationBase<TTextBox>
        where TTextBox : TextBox
    {
        #region Constructors (1)

        /// <summary>
        /// The limit goes straight to the base with no range check, so zero or a negative value
        /// makes every printable key fail the check.
        /// </summary>
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        public
                    TextBoxMaxLengthValidation(int maxDataLength)
            : base(maxDataLength)
        {
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        protected override sealed
                    string GetSelectedText(TTextBox component)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            // The base reads this through InvokeSync; the sealed override keeps further subclasses
            // from changing it.
            return component.SelectedText;
        }
        #endregion Methods
    }
}
