using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib
{
    /// <summary>
    /// An exception to be thrown when the data provided is of a newer AAMVA version
    /// than this parser knows.
    /// </summary>
    public class UpdateRequiredException : DLIDLibException
    {
        /// <summary>
        /// {0} is filled with the version byte printed as a number.
        /// </summary>
        private const string DefaultMsg =
            @"A newer AAMVA version ({0}) was detected, which did not exist as of the current version of this parser. Contact your application vendor for a parser update.";

        internal UpdateRequiredException(byte version)
            : base(string.Format(DefaultMsg, version))
        { }
    }
}
