/*
 * Subtype of DLIDLibException whose message defaults to null. Its constructors are internal and
 * can wrap an inner exception.
 */
using System;

namespace MelmeVel.DLIDLib.Decryption
{
	public class DecryptionException : DLIDLibException
	{
		internal DecryptionException(string message = null) : base(message)
		{
		}

		internal DecryptionException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
