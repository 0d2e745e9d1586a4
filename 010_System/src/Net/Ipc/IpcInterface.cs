/*
 * Declares the IPC exception types: IpcException as the base and IpcStateException derived from
 * it, each with the four usual constructors, including the protected one used by runtime
 * serialization.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;

namespace System.Net.Ipc
{
	#region // Exceptions
	[Serializable]
    public class IpcException : Exception
    {
        public IpcException()
        { }

        protected IpcException(
          SerializationInfo serializationInfo,
          StreamingContext context)
            : base(serializationInfo, context)
        { }

        public IpcException(string message)
            : base(message)
        { }

        public IpcException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    /// <summary>
    /// Deriving from IpcException lets a single catch clause handle both kinds.
    /// </summary>
    [Serializable]
    public class IpcStateException : IpcException
    {
        public IpcStateException()
        { }

        protected IpcStateException(
          SerializationInfo serializationInfo,
          StreamingContext context)
            : base(serializationInfo, context)
        { }

        public IpcStateException(string message)
            : base(message)
        { }

        public IpcStateException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
	#endregion
}
