/*
 * Argument exception for a parameter that was supplied but is empty. The single-name constructor
 * builds its message with the invariant culture, so the wording does not change with the current
 * culture. The serialization constructor lets the exception be restored from serialized data.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Vellalor.digiTICKET.Utilities.Exceptions
{
   
    public class ArgumentEmptyException : ArgumentException
    {
        #region Ctors

        /// <summary>
        /// Uses ArgumentException's default message with no parameter name.
        /// </summary>
        public ArgumentEmptyException()
        { }

        /// <summary>
        /// A single string is taken as the parameter name, not the message, unlike
        /// ArgumentException(string).
        /// </summary>
        public ArgumentEmptyException(string paramName)
            : this(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' is empty", paramName), paramName)
        { }

        public ArgumentEmptyException(string message, string paramName)
            : base(message, paramName)
        { }

        public ArgumentEmptyException(string message, Exception innerException)
            : base(message, innerException)
        { }

        protected ArgumentEmptyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion
    }
}
