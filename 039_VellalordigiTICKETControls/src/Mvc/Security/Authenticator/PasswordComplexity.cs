using System.Text.RegularExpressions;

namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator {

    /// <summary>
    /// Class to hold password complexity rules
    /// </summary>
    public class PasswordComplexity {

        private const string BULLET = "\u2022";
        private const string REQUIREMENT_PREFIX = BULLET + " ";

        private readonly string
            _ComplexityExpression;

        private readonly string
            _ComplexityExpressionMessage;

        /// <summary>
        /// description of password requirements
        /// </summary>
        public string RequirementsDescription {
            // The message is split on commas, and each part gets a bullet on its own line. For
            // example, "one digit,one letter" becomes a heading line, then "• one digit", then "•
            // one letter". A comma inside a single requirement would split it into two bullets.
            get { return "Note: Password must contain" + System.Environment.NewLine + string.Join(System.Environment.NewLine + REQUIREMENT_PREFIX, (REQUIREMENT_PREFIX + _ComplexityExpressionMessage).Split(',')); }
        }

        internal PasswordComplexity(string complexityExpression, string complexityExpressionMessage) {
            _ComplexityExpression = complexityExpression;
            _ComplexityExpressionMessage = complexityExpressionMessage;
        }

        /// <summary>
        /// determines if password meets complexity rules
        /// </summary>
        /// <param name="password">new password to check</param>
        /// <returns>true if the password matches the complexity expression</returns>
        public bool MeetsRequirements(string password) {
            // Regex.IsMatch throws ArgumentNullException for a null password. The match is
            // unanchored unless the expression anchors itself.
            return Regex.IsMatch(password, _ComplexityExpression);
        }
    }
}
