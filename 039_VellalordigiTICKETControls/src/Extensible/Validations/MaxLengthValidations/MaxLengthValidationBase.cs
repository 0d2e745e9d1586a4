/*
 * Stops keystrokes and Ctrl+V pastes that would push a control's text past a fixed character
 * limit. When a component is attached, OnComponentChanged moves the KeyPress handler from the old
 * control to the new one. The handler reads Text and the selected text through InvokeSync and
 * counts the selection as text that will be replaced. On overflow it raises a ValidationException,
 * passes it to ExceptionHandler.Handle and marks the key as handled so the control drops it.
 * Subclasses supply only how the selected text is read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Validations.MaxLengthValidations
{
    internal abstract class MaxLengthValidationBase<TComponent>
        : SynchronizedBehavior<TComponent>
        where TComponent : Control
    {
        #region Fields (1)

        /// <summary>
        /// The limit in characters, checked against the text left after the selection is removed,
        /// so a field that is already full still accepts typing over a selection.
        /// </summary>
        private readonly int _MaxDataLength;

        #endregion Fields

        #region Constructors (1)

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        protected
                    MaxLengthValidationBase(int maxDataLength)
        {
            _MaxDataLength = maxDataLength;
        }

        #endregion Constructors

        #region Properties (2)

        [DebuggerNonUserCode]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        private string SelectedText
        {
            // Read through InvokeSync with the abstract GetSelectedText, so the subclass decides
            // how the selection is obtained from its control type.
            [DebuggerStepThrough]
            get { return (string)InvokeSync(new Func<TComponent, string>(GetSelectedText), Component); }
        }

        [DebuggerNonUserCode]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        private
                    string Text
        {
            [DebuggerStepThrough]
            get { return (string)InvokeSync(new Func<TComponent, string>(x => x.Text), Component); }
        }

        #endregion Properties

        #region Methods (3)

        // Protected Methods (1) 

        [DebuggerStepThrough]
        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            // The old control is unhooked first so it stops being validated once it is detached;
            // the base call runs after the rewiring.
            if (oldValue != null)
                oldValue.KeyPress -= OnKeyPress;

            if (newValue != null)
                newValue.KeyPress += OnKeyPress;

            base.OnComponentChanged(oldValue, newValue);
        }

        // Private Methods (2) 

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parameters validated by framework")]
        private
                    void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys that an earlier handler has already marked as handled are left alone.
            if (!e.Handled)
                try
                {
                    // Char 22 is the KeyPress code for Ctrl+V. Example: limit 10, text length 8
                    // with 3 characters selected, clipboard holding 6: 6 + (8 - 3) = 11 > 10, so
                    // the paste is refused.
                    if (e.KeyChar == 22 && // Control + V
                        Clipboard.ContainsText() &&
                        Clipboard.GetText().Length + (Text.Length - SelectedText.Length) > _MaxDataLength)
                        throw new ValidationException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "A maximum length of {0} characters is allowed in this field",
                                _MaxDataLength));

                    // Control characters such as Backspace always pass. Any other character is
                    // refused once the unselected text already reaches the limit: with limit 10,
                    // text length 10 and 2 selected, 8 < 10, so the key is allowed and replaces
                    // the selection.
                    if (!char.IsControl(e.KeyChar) &&
                        (Text.Length - SelectedText.Length) >= _MaxDataLength)
                        throw new ValidationException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "A maximum length of {0} characters is allowed in this field",
                                _MaxDataLength));
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                    // Setting Handled after reporting the error is what keeps the character or
                    // paste from reaching the control.
                    e.Handled = true;
                }
        }

        #endregion Methods

        #region Abstracts (1)
        /// <summary>
        /// Returns the control's current selection; its Length is subtracted from the text length
        /// in both checks.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected abstract string GetSelectedText(TComponent component);

        #endregion Abstracts
    }
}
