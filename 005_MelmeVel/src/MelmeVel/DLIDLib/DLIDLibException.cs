/*
 * Library exception that only this assembly can construct, optionally wrapping an inner exception.
 */
using System;

namespace MelmeVel.DLIDLib
{
	public class DLIDLibException : Exception
	{
		internal DLIDLibException(string message) : base(message)
		{
		}

		internal DLIDLibException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
