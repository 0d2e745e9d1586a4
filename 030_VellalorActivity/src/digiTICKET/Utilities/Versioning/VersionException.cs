using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Vellalor.Activity.digiTICKET.Utilities.Versioning
{
    /// <summary>
    /// Represents a validation exception that results from a version conflict.
    /// </summary>
    public class VersionException : ValidationException
    {
        /// <summary>
        /// Removes the stack trace from the exception, as it is not needed for validation errors and facilitates easier to read complie errors.
        /// </summary>
        public override string StackTrace { get { return null; } }

        //==============================================================
        // Constructors

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="VersionException" /> class.</summary>
        public VersionException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="VersionException" /> class with a specified error message.</summary>
        /// <param name="message">The message.</param>
        public VersionException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="VersionException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The user-supplied error message that describes the validation error.</param>
        /// <param name="innerException">The inner exception.</param>
        public VersionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="VersionException" /> class with serialized data.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected VersionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion Constructors

        /// <summary>
        /// This only tests the runtime type, so subclasses of VersionException also count and a
        /// null exception gives false.
        /// </summary>
        public static bool IsVersionException(Exception exception)
        {
            // Keep this an "is" test rather than an exact type comparison so derived version
            // errors are still recognised.
            return exception is VersionException;
        }
    }
}
