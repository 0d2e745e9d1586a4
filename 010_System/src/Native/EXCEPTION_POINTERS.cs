/*
 * The exception record is embedded by value, while ContextRecord remains a raw pointer-sized
 * value.
 */
namespace System.Native
{
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/debug/base/using_structured_exception_handling_sample.asp
	public struct EXCEPTION_POINTERS
	{
		public EXCEPTION_RECORD ExceptionRecord;
	    public nint ContextRecord;
	}
}
