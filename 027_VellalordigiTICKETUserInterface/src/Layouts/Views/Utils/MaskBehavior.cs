/*
 * Applies an input mask to a masked text box while the box is attached. A date-time handler is
 * chosen when every mask character belongs to the date-time format set, and a plain one otherwise.
 * The date-time handler turns a format such as "dd/MM/yyyy" into a digit mask and cancels
 * validation when the text is neither empty nor an exact parse of the format. Both handlers record
 * the control's validation errors on first focus and restore them once validation completes.
 * Detaching disposes the handler, which unhooks its events and clears the mask.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.UserInterface.ControlValidation;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
    internal class MaskBehavior : Behavior<ExtensibleMaskedTextBox>
    {
        /// <summary>
        /// A handler owns the control's mask and event hooks from construction until Dispose.
        /// </summary>
        interface IMaskHandler : IDisposable
        {
            MaskedTextBox Control { get; }
            string Mask { get; }
        }

        #region DefaultMaskHandler

        /// <summary>
        /// Inside MaskBehavior this nested class is the one meant by DefaultMaskHandler, not the
        /// Utils class of the same name; it applies the mask as given and tracks validation errors
        /// over each focus-to-validated cycle.
        /// </summary>
        class DefaultMaskHandler : IMaskHandler
        {
            string _EmptyTextValue;

            bool _IsActive;

            /// <summary>
            /// Snapshot of the errors present when editing began, put back after validation.
            /// </summary>
            IEnumerable<ValidationResult> _ValidationErrors;

            string EmptyTextValue
            {
                get
                {
                    // Computed from Control.Mask on first use and then kept, so a later change to
                    // the control's mask is not reflected here.
                    if (_EmptyTextValue == null)
                    {
                        _EmptyTextValue = GetEmptyTextValue(Control);
                    }
                    return _EmptyTextValue;
                }
            }

            protected bool IsTextEmpty
            {
                get
                {
                    return Control.Text == EmptyTextValue;
                }
            }

            #region Constructors/Destructors/Finalizers

            public DefaultMaskHandler(MaskedTextBox control, string mask)
            {
                // AddHandler runs from this constructor and calls the virtual OnAddHandler, so a
                // derived override runs before the derived constructor body.
                AddHandler(control, mask);
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                RemoveHandler();
            }

            #endregion

            #region IMaskHandler Members

            public MaskedTextBox Control { get; private set; }

            public string Mask { get; private set; }

            #endregion

            #region Behavior Hooks

            void AddHandler(MaskedTextBox control, string mask)
            {
                Control = control;
                Mask = mask;
                Control.GotFocus += OnGotFocus;
                Control.Validated += OnValidated;
                OnAddHandler();
            }

            /// <summary>
            /// The date-time handler overrides this to apply a converted mask instead, and it does
            /// not call this version.
            /// </summary>
            protected virtual void OnAddHandler()
            {
                Control.Mask = Mask;
            }

            void OnGotFocus(object sender, EventArgs e)
            {
                // The snapshot is taken once per edit, so focusing again before Validated keeps
                // the first snapshot and errors added while editing are not taken as the initial
                // ones.
                if (!_IsActive)
                {
                    _ValidationErrors = ControlValidationProvider.Default.GetValidationErrors(Control);
                    _IsActive = true;
                }
            }

            protected virtual void OnRemoveHandler()
            {
                Control.Mask = String.Empty;
            }

            void OnValidated(object sender, EventArgs e)
            {
                // Validated ends the edit: the snapshot is put back and the next focus takes a new
                // one.
                RestoreInitialValidationErrors();
                _IsActive = false;
            }

            void RemoveHandler()
            {
                // The hook runs before Control is cleared because the overrides still use it.
                OnRemoveHandler();
                Control.GotFocus -= OnGotFocus;
                Control.Validated -= OnValidated;
                Mask = null;
                Control = null;
            }

            #endregion

            void RestoreInitialValidationErrors()
            {
                IEnumerable<ValidationResult> errors = ControlValidationProvider.Default.GetValidationErrors(Control);
                // The comparison is by reference, so the provider is written only when its current
                // collection is not the snapshot object itself.
                if (!ReferenceEquals(errors, _ValidationErrors))
                {
                    ControlValidationProvider.Default.SetValidationErrors(Control, _ValidationErrors);
                }
            }

            protected void SetValidationErrors(IEnumerable<string> validationMessages)
            {
                // Null or no messages bring back the pre-edit errors; otherwise each message
                // becomes one ValidationResult and together they replace the current errors.
                if (validationMessages == null || !validationMessages.Any())
                {
                    RestoreInitialValidationErrors();
                }
                else
                {
                    ControlValidationProvider.Default.SetValidationErrors(Control,
                        validationMessages.Select(x => new ValidationResult(x)).ToArray());
                }
            }

            static string GetEmptyTextValue(MaskedTextBox control)
            {
                // Builds the text of an unfilled box from the mask, walking from the end so
                // removals leave the indices still to visit unchanged. For example, with
                // "00/00/0000" each 0 becomes a space, giving "  /  /    ", which is trimmed to "
                // /  /".
                var result = new StringBuilder(control.Mask);
                for (int i = result.Length - 1; i >= 0; i--)
                {
                    if (IsIgnored(result.ToString(), i))
                    {
                        result.Remove(i, 1);
                    }
                    else if (UsesPropmtChar(result.ToString(), i))
                    {
                        result[i] = ' ';
                    }
                }
                return result.ToString().TrimEnd();
            }

            /// <summary>
            /// Mask control characters that take no position in the text are dropped.
            /// </summary>
            static bool IsIgnored(string value, int index)
            {
                switch (value[index])
                {
                    case '<':
                    case '>':
                    case '\\':
                    case '|':
                        return !IsEscaped(value, index);
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Mask characters that stand for user input become a space, and literals such as "/"
            /// are kept.
            /// </summary>
            static bool UsesPropmtChar(string value, int index)
            {
                switch (value[index])
                {
                    case '#':
                    case '&':
                    case '0':
                    case '9':
                    case '?':
                    case 'C':
                    case 'L':
                    case 'a':
                    case 'A':
                        return !IsEscaped(value, index);
                    default:
                        return false;
                }
            }

            static bool IsEscaped(string value, int index)
            {
                return index > 0 && value[index - 1] == '\\' && (index < 2 || value[index - 2] == '\\');
            }
        }

        #endregion

        #region DateTimeMaskHandler

        class DateTimeMaskHandler : DefaultMaskHandler
        {
            #region Private Fields

            /// <summary>
            /// A mask counts as a date-time format only when every character is in this set; a
            /// digit or any other letter sends it to the default handler.
            /// </summary>
            static readonly char[] _DateTimeCustomFormatCharacters =
            {
                'd', 'f', 'F', 'h', 'H', 'm', 'M', 's', 't', 'y', ':', '/', ' '
            };

            /// <summary>
            /// Maps each format token to a MaskedTextBox mask, where 0 is a required digit, 9 an
            /// optional digit and L a required letter. For example, "d" becomes "90" so a day may
            /// have one or two digits, and "yy" becomes "9900".
            /// </summary>
            static readonly Dictionary<string, string> _DateTimeCustomFormatReplacementDictionary =
                new Dictionary<string, string>
                {
                    {"d", "90"},
                    {"dd", "00"},
                    {"f", "0"},
                    {"ff", "00"},
                    {"fff", "000"},
                    {"ffff", "0000"},
                    {"fffff", "00000"},
                    {"ffffff", "000000"},
                    {"fffffff", "0000000"},
                    {"F", "0"},
                    {"FF", "00"},
                    {"FFF", "000"},
                    {"FFFF", "0000"},
                    {"FFFFF", "00000"},
                    {"FFFFFF", "000000"},
                    {"FFFFFFF", "0000000"},
                    {"h", "90"},
                    {"hh", "00"},
                    {"H", "90"},
                    {"HH", "00"},
                    {"m", "90"},
                    {"mm", "00"},
                    {"M", "90"},
                    {"MM", "00"},
                    {"s", "90"},
                    {"ss", "00"},
                    {"t", "L"},
                    {"tt", "LL"},
                    {"y", "9990"},
                    {"yy", "9900"},
                    {"yyy", "9000"},
                    {"yyyy", "0000"},
                    {"yyyyy", "00000"},
                    {":", ":"},
                    {"/", "/"},
                    {" ", " "}
                };

            #endregion

            #region Constructors/Destructors/Finalizers

            public DateTimeMaskHandler(MaskedTextBox control, string mask)
                : base(control, mask)
            {
            }

            #endregion

            #region Behavior Hooks

            protected override void OnAddHandler()
            {
                // CreateMaskHandler builds this handler only for masks that pass this check, and a
                // throw here aborts construction.
                if (!IsDateTimeMask(Mask))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid datetime format mask '{0}'",
                        Mask));
                }
                // The control shows the converted digit mask, while Mask keeps the format string
                // that OnValidating parses against.
                Control.Mask = ConvertMask(Mask);
                Control.Validating += OnValidating;
            }

            protected override void OnRemoveHandler()
            {
                // Unhooked before the base clears the mask.
                Control.Validating -= OnValidating;
                base.OnRemoveHandler();
            }

            void OnValidating(object sender, CancelEventArgs e)
            {
                DateTime result;
                // Empty text passes, so the field may be left blank; any other text must parse
                // exactly against the original format in the current culture.
                if (IsTextEmpty || DateTime.TryParseExact(Control.Text, Mask, CultureInfo.CurrentCulture,
                    DateTimeStyles.AssumeLocal, out result))
                {
                    SetValidationErrors(null);
                }
                else
                {
                    // Cancelling keeps focus in the control, so Validated and the snapshot restore
                    // wait until the text is corrected or cleared.
                    e.Cancel = true;
                    // For the format "dd/MM/yyyy" the message reads "Please specify a valid
                    // 'DD/MM/YYYY'".
                    SetValidationErrors(new[]
                    {
                        string.Format(CultureInfo.InvariantCulture, "Please specify a valid '{0}'", Mask.ToUpperInvariant())
                    });
                }
            }

            #endregion

            static string ConvertMask(string mask)
            {
                // Consumes the mask from left to right in longest known tokens. For example,
                // "dd/MM/yyyy" splits into "dd", "/", "MM", "/", "yyyy" and becomes "00/00/0000".
                // An empty format gives an empty mask.
                string result = String.Empty;
                int index = 0;
                while (index < mask.Length)
                {
                    int count;
                    string maskPart;
                    // Every character in the accepted set has a one-character entry, so for a mask
                    // that passed IsDateTimeMask some token always matches here.
                    if (!TryGetMaskPart(mask, index, out count, out maskPart))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            "Invalid datetime format mask '{0}'",
                            mask));
                    }
                    // A name part leaves the whole entry unmasked; only the exact parse checks it.
                    if (maskPart == null)
                    {
                        return String.Empty;
                    }
                    index += count;
                    result += maskPart;
                }
                return result;
            }

            static bool TryGetMaskPart(string mask, int startIndex, out int maskCount, out string actualMaskPart)
            {
                maskCount = 0;
                actualMaskPart = null;
                if (!String.IsNullOrEmpty(mask) && startIndex > -1 && startIndex < mask.Length)
                {
                    // Grows the candidate one character at a time and stops at the first substring
                    // with no entry, keeping the longest match. At "yyyy/" it tries "y" through
                    // "yyyy", misses on "yyyy/", and reports 4 characters mapped to "0000". The
                    // loop test compares before incrementing, so the substring never runs past the
                    // end.
                    int i = 0;
                    while (startIndex + i++ < mask.Length)
                    {
                        string maskPart;
                        if (!_DateTimeCustomFormatReplacementDictionary.TryGetValue(
                            mask.Substring(startIndex, i),
                            out maskPart))
                        {
                            break;
                        }
                        maskCount = i;
                        actualMaskPart = maskPart;
                    }
                    // A run of one letter longer than any known token (e.g. "MMM") is a name that
                    // no digit mask fits, so no mask part is given for it.
                    if (maskCount > 0 && startIndex + maskCount < mask.Length &&
                        char.IsLetter(mask[startIndex]) && mask[startIndex + maskCount] == mask[startIndex])
                    {
                        actualMaskPart = null;
                    }
                }
                // Zero matched characters means no token starts at this index.
                return maskCount > 0;
            }

            public static bool IsDateTimeMask(string mask)
            {
                Contract.Requires(mask != null);

                // An empty mask passes, since All is true for no characters, and so it gets the
                // date-time handler with an empty converted mask.
                return mask.All(x => _DateTimeCustomFormatCharacters.Contains(x));
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The mask exactly as passed to the constructor, while the handler may apply a converted
        /// form of it.
        /// </summary>
        public string Mask { get; private set; }

        #endregion

        #region Private Fields

        /// <summary>
        /// Set while a control is attached and null after detaching.
        /// </summary>
        IMaskHandler _MaskHandler;

        #endregion

        #region Constructors/Destructors/Finalizers

        public MaskBehavior(string mask)
        {
            Mask = mask;
        }

        #endregion

        #region Behavior Hooks

        protected override void OnAssociatedObjectChanged(ExtensibleMaskedTextBox oldValue,
            ExtensibleMaskedTextBox newValue)
        {
            // The old handler is disposed before a new one is made, so only one handler at a time
            // holds the control's events and mask.
            if (oldValue != null)
            {
                DestroyMaskHandler(_MaskHandler);
                _MaskHandler = null;
            }
            if (newValue != null)
            {
                _MaskHandler = CreateMaskHandler(newValue, Mask);
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        static void DestroyMaskHandler(IMaskHandler handler)
        {
            // A handler is created whenever a control is attached, so a null here while an old
            // control is being detached throws.
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            handler.Dispose();
        }

        static IMaskHandler CreateMaskHandler(MaskedTextBox associatedObject, string mask)
        {
            // "dd/MM/yyyy" goes to the date-time handler, while "(999) 000-0000" has characters
            // outside the date-time set and gets the default handler.
            if (DateTimeMaskHandler.IsDateTimeMask(mask))
            {
                return new DateTimeMaskHandler(associatedObject, mask);
            }
            return new DefaultMaskHandler(associatedObject, mask);
        }

        #endregion
    }
}
