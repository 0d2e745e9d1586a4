namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    /// <summary>
    /// Determines if a string is a custom method, and parses it if so.
    /// </summary>
    internal static class CustomMethodParser
    {
        /// <summary>
        /// Parses a value expecting custom methods.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="result">Processed custom method's name.</param>
        /// <returns><c>true</c> if successfully processed, <c>false</c> otherwise.</returns>
        public static bool TryParse(string value, out string result)
        {
            // The out value must be assigned on every path; null also marks failure for the return
            // below.
            result = null;

            // Length must exceed 2 so "%" and "%%" are rejected and the name is never empty.
            if (string.IsNullOrEmpty(value) == false
                && value.Length > 2
                && value[0] == '%'
                && value[value.Length - 1] == '%')
            { // custom identifiers are %ANYTHING%
                // For "%ABC%" (length 5) this takes 3 characters from index 1, giving "ABC".
                result = value.Substring(1, value.Length - 2);
            }

            return result != null;
        }

        /// <summary>
        /// Determines if a vaue is a custom method.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if is a custom method, <c>false</c> otherwise.</returns>
        public static bool IsCustomMethod(string value)
        {
            // Keep these checks in step with TryParse, or the two methods will disagree about
            // which values are custom methods.
            return string.IsNullOrEmpty(value) == false
                   && value.Length > 2
                   && value[0] == '%'
                   && value[value.Length - 1] == '%'; // custom identifiers are %ANYTHING%
        }
    }
}
