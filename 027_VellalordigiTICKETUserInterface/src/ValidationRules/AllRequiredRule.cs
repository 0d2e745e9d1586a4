/*
 * A validation rule that passes only when every named field of the validated object is neither
 * null nor empty. Each field is read through an accessor supplied by the caller. The error message
 * lists the field names, using the plural wording when there is more than one name and the
 * singular wording otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules {
    [AttributeUsage(AttributeTargets.Property)]
    public class AllRequiredRule : RequiredRule {
        private readonly IEnumerable<String> _FieldNames;
        private readonly Func<Object, String, Object> _NamedValueAccessor;
        private String _FieldNamesText;

        public AllRequiredRule(IEnumerable<String> fieldNames, Func<Object, String, Object> namedValueAccessor)
            : base(fieldNames.Count() > 1 ? "The '{0}' fields are required" : "The '{0}' field is required") {
            if (fieldNames == null) {
                throw new ArgumentNullException("fieldNames");
            }

            if (namedValueAccessor == null) {
                throw new ArgumentNullException("namedValueAccessor");
            }

            // The sequence is kept as given and enumerated again on every validation and every
            // count.
            _FieldNames = fieldNames;
            _FieldNamesText = FormatFieldNamesText(_FieldNames);
            _NamedValueAccessor = namedValueAccessor;
        }

        #region Methods

        /// <summary>
        /// The name argument is ignored; the message always lists this rule's own field names.
        /// </summary>
        public override String FormatErrorMessage(String name) {
            return base.FormatErrorMessage(_FieldNamesText);
        }

        protected override Boolean GetIsValid(Object value) {
            var isValid = true;

            foreach (String fieldName in _FieldNames) {
                Object namedValue = _NamedValueAccessor(value, fieldName);

                if (IsNullOrEmpty(namedValue)) {
                    isValid = false;
                    // Checking stops at the first empty field, and an empty list of names always
                    // passes.
                    break;
                }
            }

            return isValid;
        }

        private static String FormatFieldNamesText(IEnumerable<String> fieldNames) {
            var fieldNamesText = String.Join(", ", fieldNames.ToArray());
            // Three names give "A, B, C", and the insert after the last separator turns it into
            // "A, B, and C". A single name has no separator and stays as it is.
            int lastCommaSeparatorIndex = fieldNamesText.LastIndexOf(", ");

            if (lastCommaSeparatorIndex > -1) {
                fieldNamesText = fieldNamesText.Insert(lastCommaSeparatorIndex + 2, "and ");
            }

            return fieldNamesText;
        }

        #endregion
    }
}
