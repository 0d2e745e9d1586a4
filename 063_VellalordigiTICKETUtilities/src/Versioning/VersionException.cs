using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Vellalor.digiTICKET.Utilities.Versioning
{
	/// <summary>
	/// The exception that is thrown when a Scheme/App version error occurs.
	/// </summary>
	public class VersionException : ValidationException
	{
		/// <summary>
		/// Gets a null StackTrace at all time.
		/// </summary>
		public override string StackTrace { get { return null; } }
		/// <summary>
		/// Initializes a new instance of the VersionException class.
		/// </summary>
		public VersionException() : base() { }
		/// <summary>
		/// Initializes a new instance of the VersionException class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public VersionException(string message) : base(message) { }
		/// <summary>
		/// Initializes a new instance of the VersionException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param> 
		public VersionException(string message, Exception innerException) : base(message, innerException) { }
		/// <summary>
		/// Initializes a new instance of the VersionException class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param> 
		protected VersionException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Determines if the Exception is a Version Control Exception.
		/// </summary>
		public static bool IsVersionException(Exception exception) { return exception is VersionException; }
	}
}
