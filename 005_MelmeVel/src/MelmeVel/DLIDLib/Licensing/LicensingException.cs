/*
 * Exception type for licensing failures, whose constructors forward a message and an optional
 * wrapped cause to Exception.
 */
using System;

namespace MelmeVel.DLIDLib.Licensing
{
    public class LicensingException : Exception
    {
        #region Constructors

        public LicensingException(String Message)
            : base(Message)
        {
        }

        public LicensingException(String Message, Exception InnerException)
            : base(Message, InnerException)
        {
        }

        #endregion
    }
}
