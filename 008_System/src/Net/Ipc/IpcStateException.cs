/*
 * Defines a serializable IpcException subtype that adds no members. Its three constructors pass
 * the message and inner exception straight to the base.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Net.Ipc
{
	[Serializable]
	public class IpcStateException : IpcException
	{
		public IpcStateException()
			: base()
		{
		}

		public IpcStateException(string message)
			: base(message)
		{
		}

		public IpcStateException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
