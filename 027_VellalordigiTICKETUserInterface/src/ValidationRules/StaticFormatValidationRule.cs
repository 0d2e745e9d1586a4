/*
 * Abstract base for rules whose error message format is fixed at construction and passed on to
 * ValidationRuleBase. Without an argument, the format is the empty string.
 */
using System;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules {
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class StaticFormatValidationRule : ValidationRuleBase {
        protected StaticFormatValidationRule()
            : base(String.Empty) {
            // Do nothing
        }

        protected StaticFormatValidationRule(String errorFormat)
            : base(errorFormat) {
            // Do nothing
        }
    }
}
