/*
 * Exception for a named wait handle that cannot be opened; every constructor sets the same HResult
 * whatever message it is given.
 */
namespace System.Threading
{
	public class WaitHandleCannotBeOpenedException : ApplicationException
	{
		public WaitHandleCannotBeOpenedException() :
			base("No handle of the given name exists.")
		{
			base.HResult = -2146233044;
		}

		public WaitHandleCannotBeOpenedException(string message) :
			base(message)
		{
			base.HResult = -2146233044;
		}

		public WaitHandleCannotBeOpenedException(string message, Exception innerException) :
			base(message, innerException)
		{
			base.HResult = -2146233044;
		}
	}
}
