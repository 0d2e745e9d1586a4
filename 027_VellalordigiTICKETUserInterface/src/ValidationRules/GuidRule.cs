/*
 * Validation rule that accepts only GUID text, and both constructors set the same pattern.
 */
using System;
using System.Diagnostics.Contracts;
using System.Security.Policy;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class GuidRule : RegExRule
    {
        /// <summary>
        /// Matches 32 hex digits in 8-4-4-4-12 groups, where each hyphen and each brace is
        /// optional.
        /// </summary>
        const string GUID_ONLY = "^\\{?[a-fA-F\\d]{8}-?([a-fA-F\\d]{4}-?){3}[a-fA-F\\d]{12}\\}?$";

        public GuidRule()
            : base("Invalid format")
        {
            Pattern = GUID_ONLY;
        }

        public GuidRule(string defaultErrorFormat)
            : base(defaultErrorFormat)
        {
            Pattern = GUID_ONLY;
        }
    }
}
