/*
 * Checks a proposed password against a regular expression from the current customer configuration,
 * and explains why a password change is refused. PasswordMeetsComplexityRequirements runs the
 * regex test. Both change checks apply the same rules in the same order: the new password is
 * non-empty, differs from the old one and passes the complexity test. They differ only in
 * returning a ValidationResult or an out ValidationException. When a configured message exists, it
 * becomes a bulleted list added to the failure text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel.DataAnnotations;

namespace Vellalor.digiTICKET.Data.Utils
{
	public static class PasswordComplexityValidator
	{
        /// <summary>
        /// Returns false for null or empty input without reading configuration. Otherwise it throws
        /// InvalidOperationException when no expression is configured, so a missing setting fails
        /// instead of accepting every password.
        /// </summary>
        public static bool PasswordMeetsComplexityRequirements(string password)
		{
            bool result = false;

            if (!string.IsNullOrEmpty(password))
			{
                string complexityExpression = Configuration.Current.Customer.Security.Password.ComplexityExpression;

                if (string.IsNullOrEmpty(complexityExpression))
                {
                    throw new InvalidOperationException("Password complexity requirements not set");
                }

                // IsMatch succeeds on a match anywhere in the password unless the expression is
                // anchored, so "\d" accepts "abc1".
                result = new Regex(complexityExpression).IsMatch(password);
            }

            return result;
		}

		public static ValidationResult ValidatePasswordChange(string oldPassword, string newPassword) 
        {
            ValidationResult result;

			if (string.IsNullOrEmpty(newPassword))
			{
				result = new ValidationResult("New password not set");
			}
			else if (oldPassword == newPassword)
			{
				result = new ValidationResult("New password cannot be the same as the current");
			}
			else if (!PasswordMeetsComplexityRequirements(newPassword))
			{
				var complexityExpressionMessage = Configuration.Current.Customer.Security.Password.ComplexityExpressionMessage;
                string message = "Password does not meet complexity requirements";

                if (!string.IsNullOrEmpty(complexityExpressionMessage))
				{
                    // With the message "8 characters,a digit", the result is the base text, then
                    // "Password must contain", then "* 8 characters" and "* a digit", each on its
                    // own line.
                    message = string.Format(CultureInfo.InvariantCulture, "{0}{1}Password must contain{1}{2}", message, System.Environment.NewLine, string.Join(System.Environment.NewLine, complexityExpressionMessage.Split(',').Select(x => string.Format(CultureInfo.InvariantCulture, "* {0}", x)).ToArray()));
                }
                result = new ValidationResult(message);
			}
			else
			{
				result = ValidationResult.Success;
			}

			return result;
        }

        /// <summary>
        /// Returns true when there is an error, and result is null exactly when it returns false.
        /// </summary>
        public static bool TryGetChangePasswordValidationError(string oldPassword, string newPassword, out ValidationException result)
        {
            if (string.IsNullOrEmpty(newPassword))
            {
                result = new ValidationException("New password not set");
            }
            else if (oldPassword == newPassword)
            {
                result = new ValidationException("New password cannot be the same as the current");
            }
            else if (!PasswordMeetsComplexityRequirements(newPassword))
            {
                var complexityExpressionMessage = Configuration.Current.Customer.Security.Password.ComplexityExpressionMessage;
                string message = "Password does not meet complexity requirements";

                if (!string.IsNullOrEmpty(complexityExpressionMessage))
                {
                    message = string.Format(CultureInfo.InvariantCulture, "{0}{1}Password must contain{1}{2}", message, System.Environment.NewLine, string.Join(System.Environment.NewLine, complexityExpressionMessage.Split(',').Select(x => string.Format(CultureInfo.InvariantCulture, "* {0}", x)).ToArray()));
                }
                result = new ValidationException(message);
            }
            else
            {
                result = null;
            }

            return result != null;
        }
	}
}
