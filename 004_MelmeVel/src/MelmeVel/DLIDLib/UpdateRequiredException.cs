using System;

namespace MelmeVel.DLIDLib
{
    /// <summary>
    /// Exception raised when an AAMVA version beyond what the library knows is detected.
    /// </summary>
    public class UpdateRequiredException : DLIDLibException
    {
        //Can't raise localizable strings in thrown exceptions, for ease of unit testing.
        /// <summary>
        /// Error template which will be formatted with the contents of the exception.
        /// </summary>
        private const string ERRORTEXT = "A newer AAMVA version ({0}) was detected, which did not exist as of the current version of this parser. Contact your application vendor for a parser update.";

        /// <summary>
        /// Constructor raised by library components.
        /// </summary>
        /// <param name="VersionNumber">The version number that was unexpected.</param>
        internal UpdateRequiredException(byte VersionNumber)
            : base(string.Format(ERRORTEXT, VersionNumber))
        {
        }
    }
}
