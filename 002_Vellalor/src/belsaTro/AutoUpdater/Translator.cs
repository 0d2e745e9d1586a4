using System;
using System.Globalization;
using Vellalor.belsaTro.AutoUpdater.Communications;
using Vellalor.belsaTro.AutoUpdater.Internal.WebService;

namespace Vellalor.belsaTro.AutoUpdater
{
    /// <summary>
    /// Pass-through hook: Translate ignores both cultures and returns the message object it was
    /// given, including null.
    /// </summary>
    internal class Translator
    {
        /// <summary>
        /// Translates the original message to the culture expected by the web service.  Currently the
        /// message is returned unchanged.
        /// </summary>
        /// <param name="message">The message to translate</param>
        /// <param name="fromCulture">The originating culture</param>
        /// <param name="toCulture">The culture expected by the web service</param>
        /// <returns>The passed string</returns>
        public static String Translate(string message, CultureInfo fromCulture, CultureInfo toCulture)
        {
            return message;
        }
    }
}
