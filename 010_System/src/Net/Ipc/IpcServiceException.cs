namespace System.Net.Ipc
{
  /// <summary>
  /// Represents the exception that is thrown when service operations failed.
  /// </summary>
  [Serializable]
  public class IpcServiceException : Exception
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IpcServiceException"/> class. 
    /// </summary>
    public IpcServiceException()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="IpcServiceException"/> class with serialized data.
    /// </summary>
    /// <param name="serializationInfo">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected IpcServiceException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context)
      : base(serializationInfo, context)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="IpcServiceException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public IpcServiceException(string message)
      : base(message)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="IpcServiceException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException"/> parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
    public IpcServiceException(string message, Exception innerException)
      : base(message, innerException)
    { }

    #endregion
  }
}
