using System;

namespace MelmeVel.DLIDLib.Decryption
{

    /// <summary>
    /// An exception object representing a failed decryption attempt.
    /// </summary>

    public class DecryptionException : DLIDLibException
    {

        #region Constructors

        /// <summary>
        /// The message may be left null, passing null to the base exception.
        /// </summary>
        internal DecryptionException(string msg = null) : base(msg)
        {
        }



        internal DecryptionException(string msg, Exception innerException) : base(msg, innerException)
        {
        }

        #endregion

    }

}
