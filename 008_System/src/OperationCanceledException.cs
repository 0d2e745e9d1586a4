/*
 * Exception for a canceled operation that can carry the CancellationToken involved. Every
 * constructor chooses the message and inner exception, and most also set HResult to the RESULT
 * constant. The token overloads store their token in a nullable field, so the CancellationToken
 * property can tell "no token given" from a given token.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace System
{
	[Serializable]
    [ComVisible( true )]
	public class OperationCanceledException : SystemException
	{
		// Token for the operation.
		Nullable<CancellationToken> _Token;
        
        /// <summary>
        /// Value that the constructors assign to HResult.
        /// </summary>
        const int RESULT = unchecked((int) 0x8013153B );

		public CancellationToken CancellationToken
		{
			get
			{
				// Without a stored token, the property returns CancellationToken.None rather than
				// throwing.
				return !_Token.HasValue ? CancellationToken.None : _Token.Value;
			}
		}

		public OperationCanceledException() : base( "The operation was canceled." )
		{
            base.HResult = RESULT;
		}

		public OperationCanceledException(string message) : base( message )
		{
            base.HResult = RESULT;
		}

		public OperationCanceledException(string message, Exception innerException) : base( message, innerException )
		{
            base.HResult = RESULT;
		}

		/// <summary>
		/// Chaining to this() sets the default message and HResult first; the token is stored
		/// afterward.
		/// </summary>
		public OperationCanceledException(CancellationToken token) : this()
		{
            _Token = token;
		}

		public OperationCanceledException(string message, CancellationToken token) : this( message )
		{
            _Token = token;
		}
  
		public OperationCanceledException(string message, Exception innerException, CancellationToken token) : base( message, innerException )
		{
            _Token = token;
		}
	}
}
