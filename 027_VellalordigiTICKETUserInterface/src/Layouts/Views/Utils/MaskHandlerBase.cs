/*
 * Base behavior for masked text boxes. When attached, it sets the box's mask to AppliedMask and
 * hooks the focus and validation events. On the first focus of an editing session it saves the
 * validation errors already recorded for the control. Validating runs the subclass check only on
 * non-empty text; if the check reports errors they are shown and focus is held, otherwise the
 * saved errors are put back. Validated puts back the saved errors and ends the session, so the
 * next focus takes a fresh snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.UserInterface.ControlValidation;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils {
    abstract class MaskHandlerBase : Behavior<ExtensibleMaskedTextBox> {
        #region Fields

        private String _EmptyTextValue;
        /// <summary>
        /// These are the errors the control had before this handler set its own, and they are
        /// restored whenever the text passes.
        /// </summary>
        private IEnumerable<ValidationResult> _InitialValidationErrors;
        /// <summary>
        /// This is true from the first GotFocus until Validated, so a repeat GotFocus does not
        /// snapshot errors this class has set itself.
        /// </summary>
        private Boolean _IsActive;

        #endregion

        #region Properties

        protected string CurrentText {
            get {
                return (AssociatedObject != null ? AssociatedObject.Text : null);
            }
        }

        private String EmptyTextValue {
            get {
                if ((_EmptyTextValue == null) && (AssociatedObject != null)) {
                    // The value is computed from the mask in use at first access and cached after
                    // that.
                    _EmptyTextValue = GetEmptyTextValue(AssociatedObject);
                }

                return _EmptyTextValue;
            }
        }

        protected Boolean IsTextEmpty {
            get {
                // Text counts as empty when it is null, blank or exactly the mask with its
                // placeholders blanked; for the mask "00/00" that is "  /".
                return (String.IsNullOrEmpty(CurrentText) || (CurrentText == EmptyTextValue));
            }
        }

        protected String Mask { get; private set; }

        public abstract String AppliedMask { get; }

        #endregion

        #region Methods

        protected MaskHandlerBase(String mask) {
            Mask = mask;
        }

        protected virtual void AddEventHandlers(MaskedTextBox control) {
            control.GotFocus += OnGotFocus;
            control.Validated += OnValidated;
            control.Validating += OnValidating;
        }

        protected override void OnAssociatedObjectChanged(ExtensibleMaskedTextBox oldValue, ExtensibleMaskedTextBox newValue) {
            if (oldValue != null) {
                RemoveEventHandlers(oldValue);
            }

            if (newValue != null) {
                // The mask is applied before the handlers are hooked, so validation always sees
                // masked text.
                newValue.Mask = AppliedMask;

                AddEventHandlers(newValue);
            }

            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        private void OnGotFocus(Object sender, EventArgs e) {
            if (!_IsActive) {
                _InitialValidationErrors = ControlValidationProvider.Default.GetValidationErrors(AssociatedObject);
                _IsActive = true;
            }
        }

        private void OnValidated(Object sender, EventArgs e) {
            SetValidationErrors(null);
            _IsActive = false;
        }

        private void OnValidating(Object sender, CancelEventArgs e) {
            IEnumerable<ValidationResult> validationErrors;

            // An empty box skips the subclass check and passes, with only the saved errors shown.
            if (!IsTextEmpty && TryGetValidationErrors(CurrentText, out validationErrors)) {
                SetValidationErrors(validationErrors);
                // Cancelling keeps focus in the box until the text is corrected.
                e.Cancel = true;
            } else {
                SetValidationErrors(null);
            }
        }

        protected abstract Boolean TryGetValidationErrors(String value, out IEnumerable<ValidationResult> result);

        protected virtual void RemoveEventHandlers(MaskedTextBox control) {
            control.GotFocus -= OnGotFocus;
            control.Validated -= OnValidated;
            control.Validating -= OnValidating;
        }

        private void SetValidationErrors(IEnumerable<ValidationResult> validationResults) {
            IEnumerable<ValidationResult> annotationResults;

            // Errors from the check are shown when TryGetAny yields any; otherwise the snapshot
            // from focus time is restored.
            if (validationResults != null && validationResults.TryGetAny(out annotationResults)) {
                ControlValidationProvider.Default.SetValidationErrors(AssociatedObject, annotationResults);
            } else {
                ControlValidationProvider.Default.SetValidationErrors(AssociatedObject, _InitialValidationErrors);
            }
        }

        private static String GetEmptyTextValue(MaskedTextBox control) {
            var maskBuffer = new StringBuilder(control.Mask);

            // The loop walks backwards so a removal does not shift positions not yet visited, and
            // the buffer is re-read each step so escape checks see the current text.
            for (var index = maskBuffer.Length - 1; index >= 0; index--) {
                if (IsIgnored(maskBuffer.ToString(), index)) {
                    // An unescaped directive character takes no position, so it is dropped. In
                    // "\0", the '0' is visited first and kept as an escaped literal, then the
                    // backslash is removed, leaving "0".
                    maskBuffer.Remove(index, 1);
                }
                else {
                    if (UsesPropmtChar(maskBuffer.ToString(), index)) {
                        // Each input placeholder is shown as a space when empty, so it becomes a
                        // space here.
                        maskBuffer[index] = ' ';
                    }
                }
            }

            // Trailing blanks are trimmed, so a mask ending in placeholders compares against
            // shorter text.
            return maskBuffer.ToString().TrimEnd();
        }

        private static Boolean IsEscaped(String value, Int32 index) {
            // A character is escaped when one backslash precedes it and that backslash is not
            // itself preceded by another. After two backslashes the character is treated as
            // unescaped.
            return ((index > 0) && (value[index - 1] == '\\') && ((index < 2) || (value[index - 2] != '\\')));
        }

        private static Boolean IsIgnored(String value, Int32 index) {
            switch (value[index]) {
                case '<':
                case '>':
                case '|':
                case '\\':
                    return (!IsEscaped(value, index));
            }

            return false;
        }

        /// <summary>
        /// These are the mask characters that accept input; any other character is a literal and
        /// stays in the empty text.
        /// </summary>
        private static Boolean UsesPropmtChar(String value, Int32 index) {
            switch (value[index]) {
                case '#':
                case '&':
                case '0':
                case '9':
                case '?':
                case 'a':
                case 'A':
                case 'C':
                case 'L':
                    return (!IsEscaped(value, index));
            }

            return false;
        }

        #endregion
    }
}
